/*
 * A larger enemy whose Hit casts a 6-unit ray ahead of it. The ray damages the hero and knocks the
 * hero and other enemies the way it faces, then the animator returns to state 0.
 */
using UnityEngine;

public class Enemy_Dino_big : Enemy {

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		StateManaging();
	}

	public override void Hit ()
	{
		// The ray starts 1.5 × scale.x ahead and points along right × scale.x, so a negative x
		// scale casts it to the left.
		RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)transform.position + Vector2.right * transform.localScale.x * 1.5f, (Vector2)transform.right * transform.localScale.x, 6f , hitMask);
		foreach(RaycastHit2D h in hits)
		{
			Debug.Log("Hit   -   "+h.transform.name);
			if(h.transform == hero.transform)
			{
				DoDamage();
			}
			if(h.transform == hero.transform || h.transform.GetComponent<Enemy>())
			{
				h.transform.rigidbody2D.AddForce(Vector3.right * transform.localScale.x * 50,ForceMode2D.Impulse);
			}
		}

		if(animator)
		{
			animator.SetInteger("state", 0);
		}
	}
}
