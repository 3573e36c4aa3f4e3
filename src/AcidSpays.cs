/*
 * Fires a delayed acid spray on a timer: a warm-up effect appears at the firing point, and one
 * second later the spray effect spawns and a 2D raycast damages the Hero if it is the first
 * collider hit.
 */
using UnityEngine;
using System.Collections;

public class AcidSpays : MonoBehaviour {

	public GameObject effect;
	public float rate;
	public float offset;
	public Transform point;
	public LayerMask mask;
	public int damage;
	private float t;
	public GameObject warmEffect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		t -= Time.deltaTime;
		// Because t starts at zero, an offset of 1 gives the first spray after one second. EShoot
		// resets t to rate before its first yield, so a rate of 3 then gives a spray every 4
		// seconds.
		if (t + offset < 0f) {
			Shoot ();
		}
	}

	void Shoot () {
		StartCoroutine (EShoot ());
	}

	IEnumerator EShoot () {
		t = rate;
		GameObject effWarm = Instantiate (warmEffect, point.transform.position, point.rotation) as GameObject;
		yield return new WaitForSeconds (1f);
		if (effect) {
				GameObject eff = Instantiate (effect, point.position, point.rotation) as GameObject;
				Destroy(eff, 1);
				RaycastHit2D hit = Physics2D.Raycast (point.position, point.forward, Mathf.Infinity, mask);
				if (hit.collider) {
					if (hit.transform.GetComponent<Hero> ()) {
						Hero.instance.TakeDamage (damage, null);
					}
				}
		}
		Destroy (effWarm);
	}
}
