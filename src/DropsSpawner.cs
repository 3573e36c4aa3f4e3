/*
 * Spawns count copies of prefab every rate seconds, each tilted at random and launched along its
 * tilted up axis. It does so while spawning is on and, with useRange, the hero is within
 * activeRange. Damage through TakeDamageWorld destroys it, with optional particles, once health
 * reaches zero.
 */
using UnityEngine;

public class DropsSpawner : MonoBehaviour {
	public float initForce;
	public GameObject prefab;
	public int count;
	public float angle;
	public GameObject spawnEffect;
	private float  timer;
	public float rate;
	public Vector3 spawnOffset;
	public int health;
	public GameObject dieParticles;
	public bool useRange;
	private bool active;
	public float activeRange = 15f;
	public bool spawning = true;
	public void Spawn()
	{
		if(spawnEffect)
		{
			Instantiate(spawnEffect, transform.position, transform.rotation);
		}
		for(int i = 0; i < count; i++)
		{
			GameObject inst = Instantiate(prefab, transform.position + spawnOffset, transform.rotation) as GameObject;

			float tilt;
			// The tilt lies within ±angle degrees about z; for example, angle 30 spreads the drops
			// over a 60° fan.
			tilt = Random.Range(-angle, angle);

			inst.transform.Rotate(Vector3.forward * tilt);
			if(inst.rigidbody2D)
			{
				inst.rigidbody2D.AddForce(inst.transform.up * initForce, ForceMode2D.Impulse);
			}
		}
	}

	// Use this for initialization
	void Start () {
		timer = rate;
	}

	// Update is called once per frame
	void Update () {
		if(useRange)
		{
			if(Vector2.Distance(Hero.instance.transform.position, transform.position) < activeRange)
			{
				active = true;
			}
			else
			{
				active = false;
			}
		}
		else
		{
			active = true;
		}
		if(spawning && active)
		{
			timer-=Time.deltaTime;
			
			// The timer is reset to rate rather than topped up, so any overshoot from a long frame
			// is dropped.
			if(timer <= 0)
			{
				Spawn();
				timer=rate;
			}
		}
	}

	public void Die()
	{
		if(dieParticles)
		{
			Instantiate(dieParticles,transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}

	private void TakeDamageWorld(int dam)
	{
		health -= dam;
		if(health <= 0)
		{
			Die();
		}
	}
}
