/*
 * An Enemy with its own decision loop: within 5 units it fights with the base melee logic, farther
 * away it shoots when the hero is within 25 degrees of its facing axis, and on a separate timer it
 * sneezes, hurting a hero within sneezeRadius. Shoot and StartSneeze only set animator states;
 * StopShoot and Sneeze spawn the projectile or deal the damage and restart the timers.
 */
using UnityEngine;

public class Enemy_Hedgehod : Enemy 
{
	public GameObject projectile;
	public bool rangedAttack;

	public GameObject sneezeEffect;
	public int sneezeDamage;
	public float sneezeRadius;
	float sneezeTimer;
	public float sneezeRate;
	bool sneezing;
	public float shootRate;
	float shootTimer;

	// Use this for initialization
	void Start () 
	{
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update ();

		StateManaging ();
	}

	public override void StateManaging ()
	{
		sneezeTimer -= Time.deltaTime;
		shootTimer -= Time.deltaTime;

		if(Vector2.Distance(transform.position, Hero.instance.transform.position) < 5 && !sneezing)
		{
			state = State.Fighting;
			base.StateManaging();
		}
		else if(shootTimer < 0
		   && !rangedAttack
		   && !sneezing)
		{
			Vector3 toHero = hero.transform.position - transform.position;
			if(Vector2.Angle(transform.right * transform.localScale.x, toHero) < 25)
			{
				Shoot();
			}
			
			if(Vector2.Angle(transform.right * transform.localScale.x, toHero) > 90)
			{
				Flip();
			}
		}
		
		if(sneezeTimer < 0
		  && !sneezing
		  && !rangedAttack)
		{
			StartSneeze();
		}
	}

	void StopShoot()
	{
		rangedAttack = false;

		Vector3 dir = hero.transform.position - transform.position;
		GameObject proj = Instantiate(projectile, transform.position, Quaternion.LookRotation(dir)) as GameObject;
		proj.GetComponent<ProjecTileStraight>().owner = gameObject;

		if(animator)
		{
			animator.SetInteger("state", 0);
		}

		shootTimer = shootRate;
	}

	/// <summary>
	/// This Shoot hides Enemy.Shoot instead of overriding it, so calls made through an Enemy
	/// reference, Enemy.Hit included, still reach the base version.
	/// </summary>
	void Shoot()
	{
		if(animator)
		{
			animator.SetInteger("state", 11);
		}
		rangedAttack = true;
	}

	void StartSneeze()
	{
		sneezing = true;
		GetComponent<Animator>().SetInteger("state", 10);
	}

	public void Sneeze()
	{
		if(sneezeEffect)
		{
			GameObject go = Instantiate(sneezeEffect, transform.position, Quaternion.identity) as GameObject;
			Destroy(go, 4);
		}

		if(Vector2.Distance(Hero.instance.transform.position, transform.position) < sneezeRadius)
		{
			// The sneeze only hurts a hero no more than 1 unit below the hedgehog.
			if(Hero.instance.transform.position.y > transform.position.y-1)
				Hero.instance.TakeDamage(sneezeDamage);
		}

		sneezeTimer = sneezeRate;
		sneezing = false;
		GetComponent<Animator>().SetInteger("state", 0);
	}
}
