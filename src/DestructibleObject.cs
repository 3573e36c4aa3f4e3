/*
 * Lets the hero smash this object. While the hero is within radius, the object registers as the
 * hero's interaction object. DoTrick arms it, and an armed object's collider becomes a trigger
 * while the hero moves at breakSpeed or faster. The hero then passes into it and breaks it, which
 * adds score and hands the hero's velocity to DestuctibleObjectEffect.
 */
using UnityEngine;

public class DestructibleObject : MonoBehaviour {
	public float radius;
	public Hero hero;
	public bool dest;
	public int scoreValue;
	public float breakSpeed = 10.0f;
	public int rageValue = 10;
	// Use this for initialization
	void Start () {
		hero = GameObject.Find("Hero").GetComponent<Hero>();
	}

	void DoTrick()
	{
		// The push runs one frame-time later, while dest is set at once.
		Invoke("PushPlayer", Time.deltaTime);
		dest = true;
	}

	void PushPlayer()
	{
		// The direction runs from the hero to this object, so the impulse of 15 shoves the hero on
		// toward it.
		Vector2 dir = (Vector2)transform.position - (Vector2)hero.transform.position; 
		hero.rigidbody2D.AddForce(dir.normalized * 15, ForceMode2D.Impulse);
	}

	// Update is called once per frame
	void Update () {
		if(hero)
		{
			if(Vector3.Distance(hero.transform.position, transform.position) < radius)
			{
				hero.GetComponent<Hero>().interactionObject = gameObject;
			}

			if(hero.rigidbody2D.velocity.magnitude >= breakSpeed || hero.rigidbody2D.velocity.magnitude <= -breakSpeed)
			{
				// Only an armed object turns into a trigger at speed; otherwise the collider stays
				// solid and blocks the hero.
				collider2D.isTrigger = dest;
			}
			else
			{
				collider2D.isTrigger = false;
			}

			if(hero.interactionObject == gameObject && Vector3.Distance(transform.position, hero.transform.position) > radius)
			{
				hero.interactionObject = null;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(hero)
		{
			if(coll.transform == hero.transform && dest)
			{
				if(hero.rigidbody2D.velocity.magnitude >= breakSpeed)
				{
					if(hero.rigidbody2D.velocity.magnitude >= breakSpeed || hero.rigidbody2D.velocity.magnitude <= -breakSpeed)
					{
						hero.interactionObject = null;
						ScoreManager.AddScore(scoreValue);
						// Detaching first keeps child objects alive when this object is destroyed.
						transform.DetachChildren();
						Destroy(gameObject);
						// Destroy takes effect at the end of the frame, so the effect component
						// can still be reached here.
						GetComponent<DestuctibleObjectEffect>().DoEffect(hero.rigidbody2D.velocity);
					}
				}
			}
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}
