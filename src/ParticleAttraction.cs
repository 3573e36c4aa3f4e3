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

		souls.GetParticles(particles);

		// Walks all 5000 slots, including ones the system did not fill.
		for(int i=0; i<particles.Length; i++) {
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

		// Writes all 5000 slots back.
		souls.SetParticles(particles, 5000);
	}

	// Update is called once per frame
	void Update () {
		ProcessEffect();
	}
}
