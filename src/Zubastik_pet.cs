/*
 * A companion that follows the hero, wanders near him and eats food. Update runs the behaviour
 * each frame. With no food chosen, it walks to a random point near the hero, heads to the hero
 * once more than 8 away, and teleports past 10. It also picks up any food inside eating.range.
 * MoveTo steers along x and moves to eat once close enough in both axes. The food counts down and
 * calls Eated, which plays a swell animation that grows the pet and blocks movement until it ends.
 * SetAnimations passes the state to the Animator as 0, 1 or 2.
 */
using UnityEngine;
using System.Collections;

public class Zubastik_pet : MonoBehaviour 
{
	

	public  float speed;
	public float scaleMult = 1.1f;
	public float scaleAnim = 1.3f;
	public float scaleSpeed = 2.0F;

	public  bool facingRight;

	#region classes

	[System.Serializable]
	public class CheckMovement
	{
		public float dist;
		public float height;
		public float downDist;
		public LayerMask mask;
	}

	[System.Serializable]
	public class Effects 
	{
		public GameObject teleportEffectStart;
		public GameObject teleportEffectEnd;
	}

	[System.Serializable]
	public class Idle
	{
		public Vector2 changePosRate;
		[HideInInspector]
		public Vector3 currentPos;
		[HideInInspector]
		public float timer; 
	}

	[System.Serializable]
	public class Eating
	{
		public float range;
		public LayerMask mask;
	}

	#endregion classes



	public  Eating eating;

	public  Effects effects;

	public  Idle idle;

	public  CheckMovement checkMovement;

	public  States state;

	public  Animator anim;

	Vector3 startScale;

	bool moveToHero;

	Zubastik_pet_eatable toEat;

	public enum States
	{
		idle,
		run,
		eat,
	}

	/// <summary>
	/// Set in Start; the food object reaches the pet through it.
	/// </summary>
	public static Zubastik_pet instance;

	void Start () 
	{
		instance = this;
		startPos = transform.position;
		startScale = transform.localScale;
		currentScale = startScale;
		if(eatParticles) eatParticles.StopEmmision();
		canMove = true;
		eatAudio.Stop();
	}	

	public Vector3 currentScale;
	float direction;

	public ParticleSystemHelper eatParticles;

	bool canMove;
	Vector3 startPos;

	public AudioSource eatAudio;

	void MoveTo(Vector3 pos, float dist)
	{
		if(!canMove) return;
		// Arrival is judged on x alone, except for food, which also needs y within dist; otherwise
		// the pet goes idle.
		if(Mathf.Abs(pos.x - transform.position.x) < dist)
		{
			if(toEat)
			{
				if(Mathf.Abs(pos.y - transform.position.y) < dist) 
				{
					state = States.eat;
					if(eatParticles) eatParticles.StartEmmision();
					return;
				}
				 
			}

			state = States.idle;
			// On reaching the hero, chooses a fresh wander point within 4 units of him along x.
			if(moveToHero)idle.currentPos = GetRandomPosNearPlayer(4);
			moveToHero = false;
			return;
		}


		// With no floor ahead the pet stops, and if more than 8 units from the hero it tries to
		// teleport.
		if(CheckMove())
		{

			// The state is read from the current velocity before the new one is set, so the first
			// moving frame still reports idle.
			if(Mathf.Abs(rigidbody2D.velocity.x) > 0.5f) state = States.run;
			else state = States.idle;
			float dir = 0;
			if(pos.x > transform.position.x) dir = 1;
			if(pos.x < transform.position.x) dir = -1;	
			Face(dir);
			Vector3 vel = rigidbody2D.velocity;
			// Only x is overwritten so gravity keeps acting on y.
			vel.x = speed * dir;
			rigidbody2D.velocity = vel;
		} else 
		{
			state = States.idle;
			if(Vector2.Distance(Hero.instance.transform.position, transform.position) > 8)
			{
				TeleportToHero();
			}
		}
	}

	float teleportTimer;
	void Face(float dir)
	{
		Vector3 dirV = transform.eulerAngles;
		// Facing is done by y rotation; any dir other than 1, including 0, faces left.
		if(dir == 1) dirV.y = 0;
			else dirV.y = 180;
		transform.eulerAngles = dirV;
		// Reapplies currentScale so the swell animation shows whenever Face runs.
		transform.localScale = currentScale;
		direction = dir;
	}

	void TeleportToHero()
	{
		// Teleports only while the hero stands on ground, and at most once every 2 seconds, since
		// Update counts teleportTimer down.
		if(!Hero.instance.grounded || teleportTimer > 0 ) return;
		if(effects.teleportEffectStart) Instantiate(effects.teleportEffectStart, transform.position, Quaternion.identity);
		Vector3 target = Hero.instance.transform.position;
		teleportTimer = 2;
		// Keeps the pet's original depth instead of the hero's z.
		target.z = startPos.z;
		transform.position = target;
		if(effects.teleportEffectEnd) Instantiate(effects.teleportEffectEnd, transform.position, Quaternion.identity);
	}

	void SetAnimations()
	{
		if(state == States.idle)
		{
			anim.SetInteger("state",0);
		}

		if(state == States.run)
		{
			
			anim.SetInteger("state",1);
		}

		if(state == States.eat)
		{
			
			anim.SetInteger("state",2);
		}
	}

	bool CheckMove()
	{
		Vector3 originPos = transform.position;
		// Probe sits checkMovement.dist ahead (facing is the rotation) and height above, then casts
		// down downDist looking for floor.
		originPos += transform.right * transform.localScale.x * checkMovement.dist;
		originPos += Vector3.up * checkMovement.height;	

		RaycastHit2D hit = Physics2D.Raycast(originPos, -Vector2.up, checkMovement.downDist, checkMovement.mask);
		if(hit.collider)
		{
			return true;	
		} else 	return false;
	}

	Vector3 GetRandomPosNearPlayer(float dist)
	{
		Vector3 newPos = Hero.instance.transform.position;
		// Offsets only x, by a random amount between -dist and dist; y comes from the hero.
		newPos.x += Random.Range(-dist, dist);
		return newPos;
	}


	Collider2D CheckForEatings()
	{
		// Returns one collider overlapping the range on the food layers, or null.
		return Physics2D.OverlapCircle(transform.position, eating.range, eating.mask);
	}

	IEnumerator ScaleAnim()
	{
		canMove = false;
		// Both targets come from the scale at the start; with scale 1, scaleAnim 1.3 and scaleMult
		// 1.1 it swells to 1.3, then settles at 1.1, so each meal adds growth.
		Vector3 finalScale = currentScale * scaleMult;
		Vector3 swellScale = currentScale * scaleAnim;
		Debug.Log("Anim");
		// MoveTowards lands exactly on the target, so each loop ends; scaleSpeed is scale units
		// per second.
		while(currentScale != swellScale){
			currentScale = Vector3.MoveTowards(currentScale, swellScale ,Time.deltaTime * scaleSpeed);
			Face(direction);
			yield return new WaitForEndOfFrame();
		}

		while (currentScale != finalScale){
			currentScale = Vector3.MoveTowards(currentScale, finalScale ,Time.deltaTime * scaleSpeed);
			Face(direction);
			yield return new WaitForEndOfFrame();
		}
		canMove = true;
	}

	/// <summary>
	/// Called by the food just before it destroys itself.
	/// </summary>
	public void Eated()
	{
		if(eatParticles) eatParticles.StopEmmision();
		eatAudio.Stop();
		StartCoroutine(ScaleAnim());
	}
	
	void Update () 
	{
		teleportTimer -= Time.deltaTime;

		// Eating sound loops while in the eat state and is stopped in every other state.
		if(state == States.eat && !eatAudio.isPlaying){
			eatAudio.Play();
		}
		else if(state != States.eat){
			eatAudio.Stop();
		}

		if(state == States.idle)
		{
			idle.timer -= Time.deltaTime;
			// Picks a new wander point after a random delay between changePosRate.x and
			// changePosRate.y.
			if(idle.timer <= 0)
			{
				idle.currentPos = GetRandomPosNearPlayer(4);

				idle.timer = Random.Range(idle.changePosRate.x, idle.changePosRate.y);
			}
		}

		if(!toEat)
		{
			if(Vector2.Distance(Hero.instance.transform.position, transform.position) > 8)
			{
				moveToHero = true;
			}

			if(Vector2.Distance(Hero.instance.transform.position, transform.position) > 10)
			{
				TeleportToHero();
			}

			if(moveToHero) MoveTo(Hero.instance.transform.position,5);
				else MoveTo(idle.currentPos,2);
			
			Collider2D food = CheckForEatings();
			// A collider without the eatable component leaves toEat null.
			if(food) toEat = food.GetComponent<Zubastik_pet_eatable>(); 
		} else {

			if(state != States.eat)
			{
				MoveTo(toEat.transform.position,3);
				moveToHero = false;
			} else 	{
				// Sets the food's flag every frame of eating, which runs its countdown.
				toEat.eating = true;
			}
		}


		SetAnimations();
	}
}
