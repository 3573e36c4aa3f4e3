/*
 * A destructible turret that fires a laser prefab facing negative x every rate seconds. It fires
 * first on its opening frame, because the timer starts at zero. It destroys itself, with an
 * optional explosion, once TakeDamageWorld brings its health to zero or below.
 */
using UnityEngine;

public class Boss_4_2_NLO_LaserSphere : MonoBehaviour {

	public int health=10;

	public float rate;

	public GameObject laser;

	float timer;

	public GameObject explosionEffect;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer-=Time.deltaTime;

		if(timer<=0)
		{
			timer=rate;

			Instantiate(laser, transform.position, Quaternion.LookRotation(-Vector3.right));
		}
	}

	void TakeDamageWorld(int dam)
	{
		health-=dam;

		if(health<=0)
		{
			Die();
		}
	}

	void Die()
	{
		if(explosionEffect)
		{
			Instantiate(explosionEffect, transform.position, transform.rotation);
		}

		Destroy(gameObject);
	}
}
