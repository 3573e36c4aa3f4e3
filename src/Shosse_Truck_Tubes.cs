/*
 * Fades a set of light sprites in, then loops an attack: rising projectiles from random fire
 * points, followed by falling projectiles around truckMiddle. Shoot starts the cycle, which
 * restarts itself after shootRate seconds until Fade stops every coroutine and fades the lights
 * out. Both fades share the progress value t, which drives SetAlpha.
 */
using UnityEngine;
using System.Collections;

public class Shosse_Truck_Tubes : MonoBehaviour {

	public SpriteRenderer [] lights;
	public float appearSpeed;
	public float fadeSpeed;
	public bool warming;
	private float t;
	public GameObject upProjectiles;
	public GameObject fallProjectiles;
	public GameObject shootEffect;
	public Transform[] firePoints;
	public int shootCount;
	public float upFireRate;
	private Color[] finalColors;
	public Transform truckMiddle;
	public float fallFireRate;
	public float fallRange;
	public float fallWait;
	public float shootRate;

	// Use this for initialization
	void Start () {
		// Overwrites any inspector-set lights with the children's renderers and records their
		// colors, which SetAlpha needs before its first call.
		lights = GetSpriteRenderers();
		SetAlpha (0f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator EShoot () {
		// MoveTowards lands exactly on 1, so the exact comparison ends the loop; on later cycles t
		// is already 1 and the fade-in is skipped.
		while (t != 1) {
			t = Mathf.MoveTowards(t, 1, appearSpeed * Time.deltaTime);
			SetAlpha(t);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < shootCount; i++) {
			ShootUpProjectile();
			yield return new WaitForSeconds(upFireRate);
		}
		yield return new WaitForSeconds (fallWait);
		for (int i = 0; i < shootCount; i++) {
			ShootFallProjectile ();
			yield return new WaitForSeconds (fallFireRate);
		}
		yield return new WaitForSeconds (shootRate);
		Shoot ();
	}

	void ShootUpProjectile () {
		// The int overload excludes the upper bound, so the index stays inside firePoints.
		Vector3 pos = firePoints[Random.Range(0, firePoints.Length)].position;
		Instantiate (shootEffect, pos, Quaternion.identity);
		Instantiate (upProjectiles, pos, Quaternion.identity);
	}

	void ShootFallProjectile () {
		Vector3 pos = truckMiddle.position + Vector3.right * Random.Range(-fallRange,fallRange);
		GameObject obj = Instantiate (fallProjectiles, pos, Quaternion.identity) as GameObject;
		// Parenting to truckMiddle makes the falling projectiles move along with it.
		obj.transform.parent = truckMiddle;
	}

	public void Shoot () {
		StartCoroutine (EShoot ());
	}

	void SetAlpha (float a) {
		for (int i = 0; i < lights.Length; i++) {
			if (lights[i]) {
				Color color = finalColors[i];
				// Alpha scales from 0 up to the recorded alpha; a recorded alpha of 0.8 at t = 0.5
				// gives 0.4.
				color.a = Mathf.Lerp(0f,  finalColors[i].a, a);
				lights[i].color = color;
			}
		}
	}

	public void Fade () {
		StopAllCoroutines ();
		StartCoroutine (EFade ());
	}

	IEnumerator EFade () {
		t = 1;
		while (t != 0) {
			t = Mathf.MoveTowards(t, 0, fadeSpeed * Time.deltaTime);
			SetAlpha(t);
			yield return new WaitForEndOfFrame();
		}
	}

	SpriteRenderer [] GetSpriteRenderers () {
		SpriteRenderer [] sprites = new SpriteRenderer [transform.childCount];
		finalColors = new Color [transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			// Children without a SpriteRenderer leave null slots, which SetAlpha skips.
			if (transform.GetChild(i).GetComponent<SpriteRenderer>()) {
				sprites[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
				finalColors[i] = transform.GetChild(i).GetComponent<SpriteRenderer>().color;
			}
		}
		return sprites;
	}
}
