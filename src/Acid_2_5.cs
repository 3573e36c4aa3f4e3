/*
 * Damaging trigger zone. One damageTimer, counted down in Update and reset by each hit, spaces
 * enemy hits and hero hits alike to at most one per damageRate seconds. A hero hit lands on a
 * GroundSkate he rides, if there is one, and otherwise on the hero himself. Unlike the
 * single-sound variant, it picks a random clip from customSounds and pushes him whether or not he
 * jumped.
 */
using UnityEngine;

public class Acid_2_5 : MonoBehaviour 
{
    public int damage = 1;
	public float damageRate;

	private float damageTimer;
	private bool playerIn;
	private bool onSkate;
	private GroundSkate skate;

	public AudioClip[] customSounds;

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

			// An enemy hit on this call has already reset the timer, so the hero is skipped until
			// it runs out.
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
			// With an empty array the hero's default damage sound is used. Otherwise the integer
			// Random.Range excludes Length, so any clip from 0 to Length - 1 can play.
			if(customSounds.Length == 0)
				Hero.instance.TakeDamage(damage);
			else
				Hero.instance.TakeDamageCustomSound(damage,customSounds[Random.Range(0,customSounds.Length)]);
		}
		else
			skate.TakeDamage(damage);

		Vector3 pushV = Hero.instance.transform.position - transform.position;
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
