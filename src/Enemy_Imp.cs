/*
 * Picks melee or ranged by distance: within 6 times its starting x scale it uses the base
 * StateManaging and FightMelee, otherwise it calls Fight only inside distanceToShoot. Die only
 * acts while demonAttackEnabled, adding score and destroying the imp; otherwise the call has no
 * effect.
 */
using UnityEngine;

public class Enemy_Imp : EnemyRanged
{
	public bool melee;

	// Use this for initialization
	void Start () 
	{
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update();
	}

	public override void StateManaging ()
	{
		if(animator)
		{
			animator.SetFloat("Speed", Mathf.Abs(rigidbody2D.velocity.x));
		}

		if(Vector3.Distance(transform.position, hero.transform.position) <= 6 * startScale.x)
		{
			melee = true;
		}
		else
		{
			melee = false;
		}

		if(!melee)
		{
			if(Vector3.Distance(transform.position, hero.transform.position) <= distanceToShoot)
			{
				Fight();
			}
		}
		else
		{
			base.StateManaging();
		}
	}

	public override void Die ()
	{
		if(demonAttackEnabled)
		{
			ScoreManager.AddScore(scoreValue);
			Destroy(gameObject);
		}
	}

	public override void Fight ()
	{
		if(!melee)
		{
			base.Fight ();
		}
		else
		{
			FightMelee();
		}
	}
}
