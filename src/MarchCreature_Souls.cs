/*
 * Moves a particle system's particles in a circle around this object. While the Hero is inside the
 * trigger, it also damages the Hero on a timer and pulls nearby particles toward the Hero. Each
 * frame the particles are read, repositioned or steered, and written back, with angles and lastPos
 * carrying each particle's orbit state between frames.
 */
using UnityEngine;

public class MarchCreature_Souls : MonoBehaviour {

	public ParticleSystem souls;
	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];
	private float[] angles;
	public int count = 50;
	public float rotationSpeed;
	public float radius;
	public bool attackPlayer;
	public float attackRadius;
	public float attackSpeed;
	public int damage;
	public float damageRate;
	private float damageTimer;
	public float velocitySpeed;
	private Vector3 vel;
	private Vector3 [] lastPos;

	// Use this for initialization
	void Start () {
		// All three arrays are sized to count, replacing the 50-slot default, so both loops in
		// ProcessParticles cover the same range.
		particles = new ParticleSystem.Particle [count];
		angles = new float [count];
		lastPos = new Vector3[count];
		for (int i = 0; i < count; i++) {
			// The int overload gives whole-degree starting angles from 0 to 359.
			angles[i] = Random.Range (0,360);
		}

	}

	
	// Update is called once per frame
	void Update () {
		if (attackPlayer) {
			damageTimer -= Time.deltaTime;
			// damageTimer starts at zero, so damage lands on the first frame of an attack and then
			// every damageRate seconds.
			if (damageTimer <= 0) {
				damageTimer = damageRate;
				Hero.instance.TakeDamage(damage);
			}
		}
		ProcessParticles ();
	}

	void ProcessParticles () {
		souls.GetParticles (particles);
		for (int i = 0; i < particles.Length; i++) {
			if (attackPlayer) {
				if (Vector2.Distance(particles [i].position, Hero.instance.transform.position) < attackRadius) {
					// Particles within attackRadius keep their current velocity plus a push of
					// attackSpeed toward the Hero, instead of being placed on the circle.
					vel = particles [i].velocity + (Hero.instance.transform.position - particles [i].position).normalized * attackSpeed;
				} else {
					particles [i].position = CirclePos (transform.position, radius, angles [i]);
					// Velocity is the position change since the previous frame, so the motion
					// follows the orbit.
					vel = particles [i].position - lastPos [i];
				}
			} else {
				particles [i].position = CirclePos (transform.position, radius, angles [i]);
				vel = particles [i].position - lastPos [i];
			}
			vel.z = 0;
			particles[i].velocity = vel;
		}

		for (int i = 0; i < count; i++) {
			angles [i] += Time.deltaTime * rotationSpeed;
			lastPos [i] = particles[i].position;
		}
		souls.SetParticles (particles, count); 
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			attackPlayer = true;
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			attackPlayer = false;
		}
	}

	private Vector3 CirclePos(Vector3 center, float radius, float angle)
	{
		Vector3 pos;
		// Angle 0 lies straight above the center, and growing angles turn clockwise; a radius of 2
		// at 90 degrees gives the center plus (2, 0).
		pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
		pos.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
		pos.z = center.z;
		return pos;
	}


}
