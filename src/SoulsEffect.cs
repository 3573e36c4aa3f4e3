/*
 * Pulls a burst of soul particles toward the hero for the effect's three-second life. Each frame
 * it reads the particles, eases each velocity toward a pull at the hero and writes them back.
 */
using UnityEngine;

public class SoulsEffect : MonoBehaviour
{

	void Start ()
	{
		// The buffer is resized to count, and SetParticles below writes all of it.
		particles = new ParticleSystem.Particle[count];
		Destroy(gameObject, 3f);
	}
	public ParticleSystem souls;
	public float attraction;
	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];
    public int count = 50;
	void Update ()
	{
        if (!Hero.instance)
            return;
		souls.GetParticles(particles);
		
		for(int i = 0; i < particles.Length; i ++)
		{
			Vector3 dir = (Hero.instance.transform.position - (particles[i].position + transform.position));
			// The pull speed is attraction times the frame time: attraction 100 at 0.02 seconds
			// gives 2, and the Lerp moves velocity 2% of the way there.
			Vector3 wantedVel = dir.normalized * Time.deltaTime * attraction;
			particles[i].velocity = Vector3.Lerp(particles[i].velocity,wantedVel,Time.deltaTime);
		}
		souls.SetParticles(particles, particles.Length);
	}
}
