using UnityEngine;

/// <summary>
/// Same steering as ParticleAttraction, but toward a fixed vector rather than a transform.
/// </summary>
public class ParticleAttractionVector : MonoBehaviour {

	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[5000]; 
	private ParticleSystem souls;
	public float attraction;

	public Vector3 point;
	public int count = 50;
	// Use this for initialization

	void Start () {
		souls = GetComponent<ParticleSystem>();
	}

	void ProcessEffect() {
		transform.rotation = Quaternion.identity;
		
		int live = souls.GetParticles(particles);
		
		// Only the live particles are processed.
		for(int i=0; i<live; i++) {
			// calculate direction to target
			Vector3 dir = point - particles[i].position;
			// normalize it
			Vector3 mNormDirection = dir.normalized;
			
			// calculate wanted velocity based on that
			Vector3 vel = mNormDirection * attraction;
			
			// interpolate current velocity to wanted velocity
			particles[i].velocity = Vector3.Lerp(particles[i].velocity, vel, Time.deltaTime);
		}
		
		souls.SetParticles(particles, live);
	}

	// Update is called once per frame
	void Update () {
		ProcessEffect();
	}
}
