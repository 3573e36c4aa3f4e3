/*
 * Flies toward the hero's spawn-time position with a vertical bob, and can be batted back at the
 * boss. Within 20 units it sets itself as the hero's interaction object, and DoTrick then
 * retargets it at the boss. Once returned, it ends only on touching the boss, which calls Hitted;
 * before that, any non-boss collider bursts it and hurts and pushes the hero if within 7 units.
 */
using UnityEngine;

public class Boss_1_5_Projectile2 : MonoBehaviour {
	public GameObject hitEffect;
	public float projectileSpeed;
	public Vector3 dir;
	public float zigzagSize;
	public float zigzagSpeed;
	public int damage = 3;
	public float projectileSpeedHitted;
	public bool hitted;

	// Use this for initialization
	void Start () {
		Destroy( gameObject, 15 );
		dir = Hero.instance.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (!hitted){
			float pingpong = Mathf.PingPong(Time.time * zigzagSpeed, 1 * zigzagSize);
			// Centers the bob: PingPong gives 0 to zigzagSize, so a size of 4 yields -2 to 2, used
			// as vertical speed rather than an offset.
			pingpong -= zigzagSize / 2;
			transform.Translate( dir.normalized * Time.deltaTime * projectileSpeed + Vector3.up * pingpong * Time.deltaTime );
		}else{
			transform.Translate( dir.normalized * Time.deltaTime * projectileSpeedHitted);
		}
		if (Vector3.Distance( transform.position, Hero.instance.transform.position ) < 20){
			Hero.instance.interactionObject = gameObject;
		}

	}

	protected virtual void TakeDamageWorld(int dam){

	}

	public void DoTrick(){
		// Only works when the projectile is left of a hero who is not facing right.
		if (transform.position.x < Hero.instance.transform.position.x && Hero.instance.facingRight == false){
			dir = Boss_1_5.instance.transform.position - transform.position;
			Debug.Log(Boss_1_5.instance.name);
			Boss_1_5.instance.ProjectileHitted(transform);
			hitted = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.transform == Boss_1_5.instance.transform && hitted){
			Destroy(gameObject);
			Boss_1_5.instance.Hitted();
			Instantiate(hitEffect, transform.position, transform.rotation);
		}
		if (!hitted && col.transform != Boss_1_5.instance.transform){
			Instantiate(hitEffect, transform.position, transform.rotation);
			Destroy( gameObject );
			// Destroy takes effect at frame end, so the position is still valid here.
			if (Vector3.Distance( transform.position, Hero.instance.transform.position ) < 7){
				Hero.instance.Push( Vector3.right * 10 + Vector3.up * 10 );
				Hero.instance.TakeDamage(damage);
			}
		}
	}

}
