/*
 * Controls a breakable platform built from Rigidbody2D parts. While the hero stands on it with
 * breakStand set, Update shakes the parts and calls Break once standBreakTime is reached.
 * BreakTrick breaks it at once, or breaks the whole parent PlateArray if there is one. Break frees
 * the parts to physics with random spin and an upward impulse, turns the collider into a trigger
 * and sets breaked, which stops further shaking.
 */
using UnityEngine;

public class Plate : MonoBehaviour {

	public Rigidbody2D[] parts;
	public float rotation;

	public bool breakTrick;
	public bool breakStand;

	public float standBreakTime;

	public GameObject breakEffect;
	public GameObject breakEffectTrick;

    public float shakePower;
	private float timer;
	private Vector3 startPos;
	private bool heroOn;
	private bool breaked;
	private bool waitToBreak;

	public Vector3 effectOffset;

	public bool mustFall;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}

	public void Break(float upForce, bool byTrick) {
		if (breakEffect && !byTrick)
			Instantiate(breakEffect, transform.position, transform.rotation);
		if (breakEffectTrick && byTrick)
			Instantiate(breakEffectTrick, transform.position + effectOffset, transform.rotation);
		if (parts.Length > 0) {
			foreach(Rigidbody2D rb in parts) {
				rb.isKinematic = false;
				rb.AddTorque(Random.Range(-rotation, rotation), ForceMode2D.Impulse);
				rb.AddForce(Vector2.up * upForce, ForceMode2D.Impulse);
			}
		}
		// The hero's reference is cleared only while it still points here, so a claim by another
		// object is kept.
		if (Hero.instance.interactionObject == gameObject) {
			Hero.instance.interactionObject = null;
		}
		collider2D.isTrigger = true;
		breaked = true;
	}

	void Update () {
		if (heroOn && !breaked && !waitToBreak && breakStand) {
			timer += Time.deltaTime;
			Shake(shakePower);
			if (timer >= standBreakTime) {
				Break (0, false);
			}
		}
	}

	public void ReadyToBreak() {
		// Setting waitToBreak freezes the stand timer and the shaking in Update.
		waitToBreak = true;
	}

	public void BreakTrick() {
		// If the plate belongs to a PlateArray the whole group breaks together.
		if (transform.parent && transform.parent.GetComponent<PlateArray>()) {
			transform.parent.GetComponent<PlateArray>().BreakAll();
		}
		else
			Break(15, true);
	}

	void Shake(float power) {
		if (parts.Length > 0) {
			foreach(Rigidbody2D rb in parts) {
				// Each part is placed at the plate's start position plus a random offset within
				// power, so the parts do not drift over frames.
				rb.transform.position = startPos + (Vector3)Random.insideUnitCircle * power;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		if (col.transform == Hero.instance.transform) {
			heroOn = true;
			Hero.instance.interactionObject = gameObject;
		}
	}

	void OnCollisionExit2D(Collision2D col) {
		// With mustFall set, leaving keeps heroOn and the timer, so once touched the plate keeps
		// counting toward breaking.
		if (mustFall)
			return;
		if (col.transform == Hero.instance.transform) {
			timer = 0;
			if (Hero.instance.interactionObject == gameObject) {
				Hero.instance.interactionObject = null;
			}
			heroOn = false;
		}
	}
}
