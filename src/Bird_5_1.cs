/*
 * Flying enemy that moves left with a growing vertical drift. Every rate seconds it fires a
 * Projectile_EnergyBall that it owns. When its health runs out it explodes and calls Battle_5_1's
 * NLODie.
 */
using UnityEngine;

public class Bird_5_1 : MonoBehaviour 
{
	public float speed;

	public GameObject explosionEffect;

	public GameObject projectile;

	public float rate;

	private float timer;

	public Vector2 dir;

	public int health = 10;

	public float yOffset;

	// Use this for initialization
	void Start () 
	{
		// The drift starts at a fiftieth of the height gap to the battle centre, so being 10 units
		// below gives 0.2 per unit moved left.
		yOffset = (Battle_5_1.instance.transform.position.y - transform.position.y) /50;
	}
	
	// Update is called once per frame
	void Update () 
	{
		dir = -Vector3.right;

		// Growing 20 percent per second compounds, so the path bends more and more steeply toward
		// the battle's height.
		yOffset *= 1 + 0.2f * Time.deltaTime;

		dir.y = yOffset;

		transform.Translate(dir * speed * Time.deltaTime);

		timer -= Time.deltaTime;

		// timer starts at zero, so the first shot comes on the first frame.
		if(timer <= 0)
			Shoot();
	}

	private void Shoot()
	{
		timer = rate;

		GameObject eff = Instantiate(projectile, transform.position, Quaternion.LookRotation(-Vector3.right)) as GameObject;
		eff.GetComponent<Projectile_EnergyBall>().owner = gameObject;
	}

	private void TakeDamageWorld(int dam)
	{
		health -= dam;
		
		if(health <= 0)
		Die();
		}

	private void Die()
	{
		if(explosionEffect)
		Instantiate(explosionEffect, transform.position, transform.rotation);

		Destroy(gameObject);

		Battle_5_1.instance.NLODie();	
	}
}
