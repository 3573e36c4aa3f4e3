/*
 * Fires one ranged attack on spotting the hero, then fights with the base melee logic. Shoot sets
 * state 11 and both flags and repeats each frame until StopShoot spawns the projectile and clears
 * rangedAttack; after that rangedAttackUsed hands control to Enemy.StateManaging.
 */
using UnityEngine;

public class Enemy_PunkWoman : Enemy 
{
	bool rangedAttackUsed;
	public GameObject projectile;
	public bool rangedAttack;

	// Use this for initialization
	void Start () 
	{
		base.Start ();

		rangedAttackUsed = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update ();
	}

	public override void StateManaging ()
	{
		if(rangedAttackUsed && !rangedAttack)
		{
			base.StateManaging();
		}
		else if(heroSpotted)
		{
			Shoot();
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
			GetComponent<Animator>().SetInteger("state", 0);
		}
	}

	void Shoot()
	{
		if(animator)
		{
			GetComponent<Animator>().SetInteger("state", 11);
		}

		rangedAttackUsed = true;
		rangedAttack = true;
	}
}
