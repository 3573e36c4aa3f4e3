/*
 * A fire slide combo. On start it destroys itself unless the hero is grounded on a skate, off a
 * rail, holding horizontal input nearly fully and has enough energy. Otherwise it spends the
 * energy, attaches to the hero and runs DoCombo. DoCombo pushes the hero with decaying speed,
 * drops fires every fireStep units and ignites nearby flammable objects until its time ends or the
 * hero leaves the ground. FixedUpdate periodically damages what the fires overlap. The object is
 * destroyed once the slide has ended and all fires are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Combo_FireDrive : ComboObj {
	public int energyUse = 5;
	public float time;
	public GameObject sparksEffect;
	float inertion;
	GameObject sparksInstance;
	float timer;
	public GameObject firePrefab;
	public float fireStep;
	Vector3 lastFirePos;
	public List<Combo_FireDrive_Fire> fires = new List<Combo_FireDrive_Fire>();
	[System.Serializable]
	public class level
	{
		public Vector2 firedamage;
		public float time;
	}
	public level[] levels;
	public float rate;
	public float damageRate = 1;
	public Vector2 damageRange;

	public bool damage_hero;
	public float damageTimer;
	public List<Collider2D> objectsToDamage = new List<Collider2D>();
	bool acrobatsDamaged;
	float acrobatsTimer;
	void Start ()
	{
		if(!Hero.instance.onSkate || Hero.instance.rail != null || !Hero.instance.grounded || HeroStats.instance.energy < energyUse || Mathf.Abs(Hero.instance.inputH) < 0.9f)
		{
			Destroy(gameObject);
			return;
		}
		// Duration and damage range come from the level of ability 2, which must be a valid index
		// into levels.
		time = levels[HeroStats.instance.abillities[2].level].time;
        transform.parent = Hero.instance.transform;
		sparksInstance = Instantiate(sparksEffect,transform.position,Quaternion.identity) as GameObject;
		timer = time;
		HeroStats.instance.UseEnergy(energyUse);//energy use
		Do();
	}

	void Update ()
	{
		damageTimer -= Time.deltaTime;
		acrobatsTimer -= Time.deltaTime;
	}
	void FixedUpdate()
	{
		//delete fire
		if(slideEnded)
		{
		  // Fires destroy themselves after their own time, leaving null entries to drop here.
		  fires.RemoveAll(item => item == null);
			if(fires.Count == 0)
			{
				Destroy(gameObject);
			}

		}
		// The wheel has its own timer, so it can be hit on the same step as the regular damage
		// below.
		if(acrobatsTimer <= 0 && Acrobats_Wheel.instance)
		{
			Debug.Log("Test");
			objectsToDamage.Clear();
			foreach(Combo_FireDrive_Fire fire in fires)
			{
				if(fire)
				{
					objectsToDamage.AddRange(fire.GetDamagingObjs());
				}
			}
			for(int i = 0; i < objectsToDamage.Count; i ++)
			{
				if(objectsToDamage[i].GetComponent<Acrobats_Wheel>())
				{
					// The first wheel collider found resets the timer and deals damage to all
					// gathered objects once.
					acrobatsTimer = damageRate;
					DoDamage();
					break;
				}
			}
		}
		//fire damaging

		if(damageTimer <= 0)
		{
			objectsToDamage.Clear();
			foreach(Combo_FireDrive_Fire fire in fires)
			{
				if(fire)
				{
					objectsToDamage.AddRange(fire.GetDamagingObjs());
				}
			}
			if(objectsToDamage.Count > 0)
			{
				acrobatsDamaged = false;
				damageTimer = damageRate;
				DoDamage();
			}
		}
	}

	public override void Do ()
	{
		base.Do ();
		StartCoroutine(DoCombo());
	}
	bool slideEnded;
	IEnumerator DoCombo()
	{
		// The slide starts at 1.3 times the hero's horizontal speed and loses one unit per second:
		// 10 becomes 13, then about 12 after a second.
		inertion = Hero.instance.rigidbody2D.velocity.x * 1.3f;
		inertion = Mathf.Abs(inertion);
		Hero.instance.blockMovement = true;
		StartCoroutine(SetAnim(16));
		Quaternion rot = Quaternion.identity;
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			if(Vector3.Distance(Hero.instance.transform.position,lastFirePos) > fireStep)
			{
				lastFirePos = Hero.instance.transform.position;
				// The first non-trigger ground hit below the hero sets the fire's rotation and
				// parent, so the fire rides the ground it landed on.
				RaycastHit2D[] hits = Physics2D.RaycastAll(lastFirePos,-Vector2.up,Mathf.Infinity,(int)Hero.instance.groundedMask);
				
				Transform parent = null;
				if(hits.Length > 0)
				{
					foreach(RaycastHit2D hit in hits)
					{
						if(hit.collider && !hit.collider.isTrigger)
						{
							rot = Quaternion.LookRotation(hit.normal);
							parent = hit.transform;
							break;
						}
					}
				}
				// Without a ground hit, the previous fire's rotation is reused and the fire has no
				// parent.
				GameObject fire = Instantiate(firePrefab,Hero.instance.transform.position - Vector3.up * 1,rot) as GameObject;
			    fire.transform.parent = parent ;
				fires.Add(fire.GetComponent<Combo_FireDrive_Fire>());
				damageRange = levels[HeroStats.instance.abillities[2].level].firedamage;
			}
			Collider2D[] colls = Physics2D.OverlapCircleAll(transform.position,4);
			foreach(Collider2D col in colls)
			{
				if(col.GetComponent<Flamable_Object>())
				{
					col.GetComponent<Flamable_Object>().Ignite();
				}
			}
			sparksInstance.transform.position = Hero.instance.transform.position - Vector3.up * 3;
			inertion -= Time.deltaTime;
			Hero.instance.rigidbody2D.velocity = Hero.instance.finalMovementVector.normalized * inertion;
			yield return new WaitForEndOfFrame();
			// Grounding is checked after each frame, so leaving the ground ends the slide straight
			// away.
			if(!Hero.instance.grounded)
			{
				break;
			}
		}
		// The animation is reset only if the sparks object still exists.
		if(sparksInstance != null)
		{
			Hero.instance.ResetAnim();
		}
		Destroy(sparksInstance);
		Hero.instance.blockMovement = false;
		slideEnded = true;
	}
	void DoDamage()
	{
		
		// Several fires can overlap the same collider; this list keeps each collider to one hit
		// per call.
		List<Collider2D> prevColliders = new List<Collider2D>();
		if(objectsToDamage.Count > 0)
		{
			foreach(Collider2D objdam in objectsToDamage)
			{
				if(prevColliders.Contains(objdam))
				{
					continue;
				}else{
					prevColliders.Add(objdam);
					if(damage_hero)
					{
						if(objdam.GetComponent<Hero>())
						{
							// The float roll is truncated: a range of (5, 10) gives 5 to 9, with
							// 10 only on an exact maximum.
							objdam.GetComponent<Hero>().TakeDamage((int)Random.Range(damageRange.x,damageRange.y));
						}
					}else{
						
						if(objdam.GetComponent<Enemy>())
						{
							objdam.GetComponent<Enemy>().TakeDamage((int)Random.Range(damageRange.x,damageRange.y),Hero.instance.gameObject,false);
						}
					}
					// Every collider also gets TakeDamageWorld with its own roll; objects without
					// a receiver are skipped.
					objdam.transform.SendMessage("TakeDamageWorld",(int)Random.Range(damageRange.x,damageRange.y),SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	}

}
