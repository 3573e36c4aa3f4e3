/*
 * Ranged enemy that runs the inherited Enemy update and state handling each frame. Whenever Fight
 * is reached and nextFire has passed, it spawns a projectile in timed bursts and passes it the
 * hero's horizontal offset and vertical gap.
 */
using UnityEngine;

public class EnemyRanged : Enemy {

	public float distanceToShoot;
	public GameObject projectile;
	public float burstRate;
	public int burstCount;
	public bool doBurst;
	public int curFire;
	public float shootHeight;

	// Use this for initialization
	void Start () {	
		state = State.Fighting;
		hero = GameObject.Find("Hero").GetComponent<Hero>();
		
		// With burstCount 3, the shots at curFire 1 and 2 each wait burstRate. The third resets
		// curFire to 0, which then increments to 1, and waits fireRate, so every burst fires three
		// shots.
		curFire = 1;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();

		if (hero) {
			StateManaging();
		}
	}
	
	public override void StateManaging() {
		base.StateManaging();
	}

	/// <summary>
	/// Runs Enemy's own Fight rather than the shooting override below.
	/// </summary>
	public void FightMelee() {
		base.Fight();
	}

	public override void Fight () {
		if (nextFire <= Time.time) {
			Shoot();
		}
	}

	void Shoot () {
		
		if (curFire < burstCount) {
			nextFire = Time.time + burstRate;
			doBurst = true;
		} else {
			doBurst = false;
			curFire = 0;
			nextFire = Time.time + fireRate;
		}
		GameObject projectileTemp = Instantiate(projectile, transform.position, transform.rotation) as GameObject;
		GetComponent<Animator>().SetInteger("state", 11);
		// Equals hero x minus own x; for example, an enemy at 5 and a hero at 2 gives -3.
		projectileTemp.GetComponent<TestProjectile>().targetDist = -(transform.position.x - hero.transform.position.x);
		projectileTemp.GetComponent<TestProjectile>().owner = this.gameObject;
		projectileTemp.GetComponent<TestProjectile>().targetHeight = shootHeight;
		float heightDif = transform.position.y - hero.transform.position.y;
		if (heightDif < 0) heightDif = -heightDif;
		
		projectileTemp.GetComponent<TestProjectile>().heightDif = heightDif;
		
		curFire ++;
	}

	public void StopShoot () {
		GetComponent<Animator>().SetInteger("state", 0);
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, killRadius);
		
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, spotRadius);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, distanceToShoot);
		
	}
}
