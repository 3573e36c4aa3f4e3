/*
 * Drops the projectile from 150 units above this point while its shadow grows from zero, then
 * spawns the effect and an acid object and destroys itself. The acid follows the wagon if one is
 * set, otherwise this object's parent.
 */
using UnityEngine;

public class Boss_1_5_Projectile_Falling : MonoBehaviour {

	public GameObject shadow;
	public GameObject projectile;
	public float projectileSpeed;
	float t;
	public GameObject effect;
	public float shadowSize;
	public GameObject acid;
	public Transform wagon;
	// Use this for initialization
	void Start () {
		projectile.transform.position = transform.position + Vector3.up * 150;
		shadow.transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		projectile.transform.position = Vector3.MoveTowards( projectile.transform.position, transform.position, Time.deltaTime * projectileSpeed );
		// The shadow finishes in 50/projectileSpeed seconds against 150/projectileSpeed for the
		// fall, for example 1 s against 3 s at speed 50.
		shadow.transform.localScale = Vector3.MoveTowards( shadow.transform.localScale, Vector3.one * shadowSize, Time.deltaTime * projectileSpeed / 50 * shadowSize );
		// Exact equality holds because MoveTowards lands on the target once it is within one step.
		if (projectile.transform.position == transform.position){		
			Instantiate(effect, transform.position, Quaternion.identity);
			GameObject sp =  Instantiate(acid, transform.position, Quaternion.identity) as GameObject;
			if (transform.parent)
				sp.transform.parent = transform.parent;
			if (wagon)
				sp.transform.parent = this.wagon.transform;
			Destroy(gameObject);
		}
	}
}
