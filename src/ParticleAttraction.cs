using UnityEngine;

/// <summary>
/// Steers every particle of the attached ParticleSystem toward the point transform.
/// </summary>
public class ParticleAttraction : MonoBehaviour {

	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[5000]; 
	private ParticleSystem souls;
	public float attraction;

	public Transform point;
	public int count = 50;
	// Use this for initialization

	void Start () {
		souls = GetComponent<ParticleSystem>();
	}

	void ProcessEffect() {
		// Rotation is reset every frame so particle positions line up with world directions.
		transform.rotation = Quaternion.identity;

		int live = souls.GetParticles(particles);

		// Walks only the live particles the system filled.
		for(int i=0; i<live; i++) {
			// Without a target the particles are left unchanged for this frame.
			if (!point)
				return;
			// calculate direction to target
			Vector3 dir = point.position - particles[i].position;
			// normalize it
			Vector3 mNormDirection = dir.normalized;
			
			// calculate wanted velocity based on that
			Vector3 vel = mNormDirection * attraction;
			
			// interpolate current velocity to wanted velocity
			particles[i].velocity = Vector3.Lerp(particles[i].velocity, vel, Time.deltaTime);
		}

		// Writes only the live particles back.
		souls.SetParticles(particles, live);
	}

	// Update is called once per frame
	void Update () {
		ProcessEffect();
	}
}
