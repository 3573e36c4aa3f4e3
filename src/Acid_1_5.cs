/*
 * Fading acid that destroys itself after time seconds. Each frame its sprite alpha is set to (time
 * - t) / time, so with time 4 and t 1 the alpha is 0.75. While the hero is inside, Update deals
 * him one damage every damageRate seconds.
 */
using UnityEngine;

public class Acid_1_5 : MonoBehaviour 
{
	public float damageRate;

	private float damageTimer;
	private bool playerIn;
	private float t;
	public float time;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		if(coll.transform == Hero.instance.transform)
		playerIn = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		t += Time.deltaTime;

		if(t >= time)
		Destroy(gameObject);

		Color color = Color.white;
		color.a = (time - t)/time;

		if(GetComponent<SpriteRenderer>())
		GetComponent<SpriteRenderer>().color  = color;

		damageTimer -= Time.deltaTime;
		if(playerIn && damageTimer <= 0)
		{
			damageTimer = damageRate;
			HurtPlayer();
		}
	}

	void HurtPlayer()
	{
		Hero.instance.TakeDamage(1);

		// This step expects an AudioSource on the object.
		audio.Play();
	}

	void OnTriggerExit2D (Collider2D coll)
	{
		if(coll.transform == Hero.instance.transform)
			playerIn = false;
	}
}
