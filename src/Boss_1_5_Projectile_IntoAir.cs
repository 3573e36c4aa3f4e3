using UnityEngine;

public class Boss_1_5_Projectile_IntoAir : MonoBehaviour {
	public float projectileSpeed;
	public Vector3 dir;

	// Use this for initialization
	void Start () {
		// Removed after 4 seconds; dir is not normalized, so its length scales speed.
		Destroy( gameObject, 4 );
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate( dir * Time.deltaTime  *projectileSpeed);
	}
}
