/*
 * Enemy that bypasses state handling and shoots whenever the hero is within distanceToShoot, with
 * burst timing driven by curFire, burstCount and nextFire.
 */
using UnityEngine;

public class EnemyRangedStraight : Enemy {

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
		
		curFire = 1;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();

		if (hero) {
			// Vector3.Distance is three-dimensional, so a z difference also counts toward the
			// range.
			if (Vector3.Distance(transform.position, hero.transform.position) <= distanceToShoot) {
				Fight();
			}
		}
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
		Vector3 dist = hero.transform.position - transform.position;
		// LookRotation turns the projectile's forward axis toward the hero's position at the
		// moment of firing.
		GameObject projectileTemp = Instantiate(projectile, transform.position, Quaternion.LookRotation(dist)) as GameObject;
		projectileTemp.GetComponent<ProjecTileStraight>().owner = this.gameObject;
		
		curFire ++;
	}
}
