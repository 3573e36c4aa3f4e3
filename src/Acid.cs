/*
 * Damaging trigger zone. Update counts damageTimer down, and each hit resets it, so hits come at
 * most once per damageRate seconds. Enter and exit events track whether the hero is inside.
 * OnTriggerStay2D hurts an Enemy in the zone unless onlyPlayer is set, and hurts the hero while he
 * is inside. A hero hit lands on a GroundSkate he rides, if there is one, and otherwise on the
 * hero, with customSound when it is set. He is then pushed away unless he has jumped.
 */
using UnityEngine;

public class Acid : MonoBehaviour 
{
    public int damage = 1;
	public float damageRate;

	private float damageTimer;
	private bool playerIn;
	private bool onSkate;
	private GroundSkate skate;

	public AudioClip customSound;

    public bool onlyPlayer;

	public float pushForce;
	// Use this for initialization
	void OnEnable () 
	{
		playerIn = false;
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if(coll.transform == Hero.instance.transform)
		playerIn = true;
	}

	void OnTriggerStay2D (Collider2D coll)
	{
		Enemy e = coll.GetComponent<Enemy>();

		if(damageTimer <= 0)
		{
			if(e && !onlyPlayer)
			{
				damageTimer = damageRate;
				e.TakeDamage(damage,gameObject,false);
			}

			// If an enemy was hit on this call, the timer has just been reset, so the hero waits
			// for the next expiry.
			if(playerIn && damageTimer <= 0)
			{
				damageTimer = damageRate;
				HurtPlayer();
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		damageTimer -= Time.deltaTime;
	}

	void HurtPlayer()
	{
		// A skate the hero rides is his child; it takes the hit in his place.
		skate = Hero.instance.GetComponentInChildren<GroundSkate>();
		onSkate = skate && skate.CheckPlayer();
		if(!onSkate)
		{
			if(!customSound)
				Hero.instance.TakeDamage(damage);
			else
				Hero.instance.TakeDamageCustomSound(damage,customSound);
		}
		else
			skate.TakeDamage(damage);

		// The push points from the acid to the hero, so he is always thrown away from it.
		Vector3 pushV = Hero.instance.transform.position - transform.position;

		if(!Hero.instance.jumped)
		Hero.instance.Push(pushV.normalized * pushForce);

		if(audio)
		audio.Play();
	}

	void OnTriggerExit2D (Collider2D coll)
	{
		if(coll.transform == Hero.instance.transform)
			playerIn = false;
	}
}
