/*
 * Moves one boss fist. Boss_3_5 calls StartHit only when Hitting is false, and each strike raises
 * the fist, waits, drops it to the boss's groundY and rests. StartHitMega cancels any strike for a
 * joint slam that waits for both fists. When no strike is running, Update lifts the fist back
 * toward fistUpOffset.
 */
using UnityEngine;
using System.Collections;

public class Boss_3_5_Fist : MonoBehaviour {
	
	private bool hitting = false;

	public float speedDown;
	public float speedUp;
	public float speedHorizontal;
	public float hitWait;
	public GameObject hitEffect;
	public bool hardHits = false;

	private Vector3 startAngles;

	private bool rotate = false;

	private bool canDamage = false;

	private Vector3 startPos;

	public float shakePower;
	public float shakeSpeed;
	public float groundWait;

	private void Start() {
		startAngles = transform.eulerAngles;
		startPos = transform.position;
	}

	private void Update() {
		if (!hitting) {
			Vector3 p = transform.localPosition;
			p.y = Mathf.MoveTowards(p.y, Boss_3_5.instance.fistUpOffset, Time.deltaTime * speedUp);
			transform.localPosition = p;
		}

		Vector3 angles;

		if (!rotate) {
			angles = startAngles;
		} else {
			angles = startAngles;
			angles.z = 75;
		}

		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(angles), Time.deltaTime * 300); 
	}

	public void StartHit(float pos, bool rot) {
		StartCoroutine(Hit(pos, rot));
	}

	/// <summary>
	/// canDamage is cleared here and never set during the mega slam, so that slam deals no contact
	/// damage.
	/// </summary>
	public void StartHitMega(float pos) {
		StopAllCoroutines();	
		canDamage = false;
		StartCoroutine(HitMega(pos));
	}

	public bool Hitting() {
		return hitting;
	}

	public float diff;

	/// <summary>
	/// Hard hits double every speed and halve the waits. Contact damage is live only during the
	/// drop.
	/// </summary>
	private IEnumerator Hit(float pos, bool rot) {
		hitting = true;
		Boss_3_5.instance.AddHit();
		rotate = rot;
		float multi = 1;
		if (hardHits)
			multi = 2;
		// multi - 1 * multi is zero, so the fist rises toward fistUpOffset itself.
		while (transform.localPosition.x != pos || Mathf.Abs(transform.localPosition.y - Boss_3_5.instance.fistUpOffset + (multi - 1 * multi)) > 0.5f) {
			Vector3 p = transform.localPosition;
			p.x = Mathf.MoveTowards(p.x, pos, Time.deltaTime * speedHorizontal * multi);
			p.y = Mathf.Lerp(p.y, Boss_3_5.instance.fistUpOffset + (multi - 1 * multi), Time.deltaTime * speedUp * multi);
			transform.localPosition = p;
		
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(hitWait / multi);
		canDamage = true;

		diff = Mathf.Abs(transform.position.y - (Boss_3_5.instance.startPos.y + Boss_3_5.instance.groundOffset + 2));
		while (transform.position.y > Boss_3_5.instance.groundY) {
		
			Vector3 p = transform.localPosition;
			diff = Mathf.Abs(transform.position.y - (Boss_3_5.instance.transform.position.y + Boss_3_5.instance.groundOffset + 2));

			p.y -= Time.deltaTime * speedDown * multi;
			transform.localPosition = p;

		
			yield return new WaitForEndOfFrame();	
		}
		if (hitEffect) {
			Camera.main.GetComponent<CameraShake>().ShakeOnce(shakeSpeed, shakePower);
		}

		if (hitEffect)
			Instantiate(hitEffect, transform.position + new Vector3(0, -1, -2), Quaternion.identity);

		canDamage = false;

		yield return new WaitForSeconds(groundWait / multi);
		rotate = false;
		hitting = false;
	}

	private IEnumerator HitMega(float pos) {
		hitting = true;
		Debug.Log("MegaHit");
		float multi = 4;
		rotate = false;
		// The loop exits once x is reached and y - fistUpOffset + 8 reaches 15 in size; with
		// fistUpOffset 0, rising toward 8, that happens at y 7.
		while (transform.localPosition.x != pos || Mathf.Abs(transform.localPosition.y - Boss_3_5.instance.fistUpOffset + (multi * 3 - 1 * multi)) < 15f) {
			Vector3 p = transform.localPosition;
			p.x = Mathf.MoveTowards(p.x, pos, Time.deltaTime * speedHorizontal * multi);
			p.y = Mathf.Lerp(p.y, Boss_3_5.instance.fistUpOffset + (multi * 3 - 1 * multi), Time.deltaTime * speedUp * multi);
			transform.localPosition = p;
			
			yield return new WaitForEndOfFrame();
		}

		Boss_3_5.instance.FistReady();
		while (Boss_3_5.instance.GetFistReady() < 2) {
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(1f);

		diff = Mathf.Abs(transform.position.y - (Boss_3_5.instance.startPos.y + Boss_3_5.instance.groundOffset + 2));
		while (transform.position.y > Boss_3_5.instance.groundY) {
			Vector3 p = transform.localPosition;
			diff = Mathf.Abs(transform.position.y - (Boss_3_5.instance.startPos.y + Boss_3_5.instance.groundOffset + 2));

			p.y -= Time.deltaTime * speedDown * multi;
			transform.localPosition = p;


			yield return new WaitForEndOfFrame();	
		}
		if (hitEffect) {
			Instantiate(hitEffect, transform.position + new Vector3(0, -1, -2), Quaternion.identity);
		}
		Boss_3_5.instance.AddMegaHit();
		yield return new WaitForSeconds(hitWait / multi);
		hitting = false;
	}

	/// <summary>
	/// Damage dealt to a fist counts against the boss's health.
	/// </summary>
	public void TakeDamageWorld(int count) {
		Boss_3_5.instance.TakeDamageWorld(count);
	}


	/// <summary>
	/// A hero hit also asks the boss to laugh, which Laugh may ignore.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col) {
		if (!canDamage)
						return;
		if (col.GetComponent<Enemy>()) {
			col.GetComponent<Enemy>().TakeDamage(Boss_3_5.instance.FistDamage, gameObject);
		}

		if (col.GetComponent<Hero>()) {
			col.GetComponent<Hero>().TakeDamage(Boss_3_5.instance.FistDamage);
			Boss_3_5.instance.StartLaugh();
		}
	}
}
