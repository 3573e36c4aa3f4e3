/*
 * An Enemy that fights from the start and also heals a heart object: Start marks the hero as
 * spotted, and Update adds 1 health to the heart every healingRate seconds up to its startHealth
 * while steering the soul particles toward it.
 */
using UnityEngine;

public class Enemy_HealGidral : Enemy 
{
	public Heart_2_5_3 heart;
	public float healingRate;
	float healTimer;

	public ParticleSystem soulsPS;
	public float attraction;

	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];

	public int count = 50;

	// Use this for initialization
	void Start () 
	{
		base.Start();
		heroSpotted = true;

		particles = new ParticleSystem.Particle[count];
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!heart)
		{
			heart = Heart_2_5_3.instance;
		}

		base.Update ();
		StateManaging ();

		healTimer -= Time.deltaTime;

		if(heart && healTimer <= 0)
		{
			healTimer = healingRate;
			HealHeart();
		}

		if(heart)
			ProcessEffect();
	}

	void LateUpdate()
	{
		rigidbody2D.isKinematic = hitting;
	}

	void ProcessEffect()
	{
		soulsPS.GetParticles(particles);

		for(int i = 0; i < particles.Length; i++)
		{
			// Particle positions are offset by the enemy's position before aiming, and each
			// velocity eases toward attraction units per second in the heart's direction.
			Vector3 dir = heart.transform.position - (particles[i].position + transform.position);
			Vector3 newVelocity = dir.normalized * attraction;
			particles[i].velocity = Vector3.Lerp(particles[i].velocity, newVelocity, Time.deltaTime);
		}

		soulsPS.SetParticles(particles, 50);
	}

	void HealHeart()
	{
		if(heart.health < heart.startHealth)
		{
			heart.health ++;
		}
	}

	protected override void MeleeAttack ()
	{
		base.MeleeAttack ();
	}
}
