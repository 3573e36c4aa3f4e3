/*
 * Once the hero is spotted, this enemy rushes toward a point 15 units beyond the hero, bites at
 * most once per rush, and may rush again 2 s after reaching that point.
 */
using UnityEngine;

public class Enemy_Dog : Enemy {
	public bool rightDir;
	public Vector2 targetPos;

	public bool rush;
	public bool canRush;

	public float biteDist;
	public bool bited;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}

	public override void StateManaging ()
	{
		if(heroSpotted && !rush && canRush)
		{
			Rush();
		}

		if(rush)
		{
			if(!bited)
			{
				// The first Hero collider within biteDist deals 1 damage, and bited then blocks
				// further bites for this rush.
				Collider2D[] check = Physics2D. OverlapCircleAll(transform.position, biteDist);
				foreach(Collider2D coll in check)
				{
					if(coll.GetComponent<Hero>())
					{
						hero.TakeDamage(1);
						bited = true;
						break;
					}
				}
			}
			if(rightDir)
			{
				// The target follows the hero each frame but stays on the side chosen when the
				// rush began.
				targetPos = (Vector2)hero.transform.position + Vector2.right * 15;
			}
			else
			{
				targetPos = (Vector2)hero.transform.position + -Vector2.right * 15;
			}

			MoveTo(targetPos, -1, false);
		}

		// Within 0.4 of the target x, where MoveTo stops, the rush ends and canRush returns 2 s
		// later.
		if(Mathf.Abs(transform.position.x - targetPos.x) <= 0.4f && rush)
		{
			Invoke("CanRush", 2);
			rush = false;
		}

		if(animator)
		{
			animator.SetFloat("Speed", Mathf.Abs(rigidbody2D.velocity.x));
		}
	}

	void CanRush()
	{
		canRush = true;
	}

	void Rush()
	{
		// rightDir is true when the hero is to the right, so the dog runs past the hero toward the
		// right.
		if(transform.position.x - hero.transform.position.x < 0)
		{
			rightDir = true;
		}
		else
		{
			rightDir = false;
		}
		bited = false;
		rush = true;
		canRush = false;
	}
}
