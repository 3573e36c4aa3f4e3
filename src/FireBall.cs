/*
 * Circles origin at radius distance until Launch is called, then flies along dir and is destroyed
 * after three seconds. On hitting a non-trigger collider it explodes, sending Die to everything
 * within damageRadius except the hero.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {

	public Hero hero;
	public float launchSpeed = 10f;
	public float orbitValue;
	public float distance;
	public float speed;
	public Vector3 origin, dir;
	public bool launched;
	public float damageRadius;
	public GameObject explosionPrefab;
	
	void Update () {
		if (!launched)
			Orbit();
		else 
			transform.Translate(dir * launchSpeed * Time.deltaTime);
	}

	public void Orbit() {
		Vector3 orbitPos = GetOrbitPos(orbitValue, origin);
		orbitValue += Time.deltaTime * speed;
		transform.position = orbitPos;
	}	

	/// <summary>
	/// value is an angle in radians: 0 gives (origin.x + distance, origin.y), and pi/2 gives the
	/// point directly above origin; z is always 0.
	/// </summary>
	Vector3 GetOrbitPos(float value, Vector3 pos)
	{
		float x = distance * Mathf.Cos(value) + pos.x;
		float y = distance * Mathf.Sin(value) + pos.y;

		return new Vector3(x, y, 0);
	}

	public void Launch() {
		launched = true;
		Destroy(gameObject, 3f);
	}

	void OnTriggerEnter2D( Collider2D col ){

		// With a hero set, the hero's own colliders are let through.
		if (hero && col.transform == hero.transform) return;

		if (!col.isTrigger && launched)
			Explode();
	}

	void Explode() {
		if (explosionPrefab) {
			GameObject explosionTemp = Instantiate(explosionPrefab, transform.position, transform.rotation) as GameObject;
			Destroy(explosionTemp, 2f);
		}

		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position,damageRadius);
		
		foreach (Collider2D col in cols) {
			if (!hero || col.transform != hero.transform)
				col.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
		}

		Destroy(gameObject);
	}
}
