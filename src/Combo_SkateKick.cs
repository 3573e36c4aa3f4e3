/*
 * A thrown skate attack. It faces the hero's direction and sets the kick animation. Once Do is
 * called, it moves the skate forward for skateTime seconds, keeps it moving hidden for waveTime
 * seconds, and then destroys itself. Every frame it tilts the skate to the ground slope and
 * raycasts ahead to damage enemies and destructibles.
 */
using UnityEngine;
using System.Collections;

public class Combo_SkateKick : ComboObj {
	public float skateSpeed;
	public GameObject skate;
	public float skateTime;
	public float waveTime;
	public LayerMask mask;
	public float offset;
	public GameObject latestEnemy;
	public GameObject hitEffect;
	public int damage;
	void Start ()
	{
		active = true;
		skate.SetActive(false);
		if(!Hero.instance.facingRight)
		{
			// Turning 180 degrees about y points transform.right left, so the movement and the
			// rays follow the facing.
			transform.Rotate(Vector3.up * 180);
		}
		StartCoroutine(SetAnim(15));
	}

    void Update()
    {
        CheckSlope();
        Hit();
	}
	void Hit()
	{
		// The ray looks 5 units ahead from one unit above the skate.
		RaycastHit2D hit = Physics2D.Raycast(skate.transform.position + Vector3.up,transform.right,5);
		if(hit.collider)
		{
			if(hit.collider.GetComponent<Enemy>() && latestEnemy != hit.collider.gameObject)
			{
				hit.collider.GetComponent<Enemy>().TakeDamage(damage,Hero.instance.gameObject,false);
				latestEnemy = hit.collider.gameObject;
				if(hitEffect)
				{
					Instantiate(hitEffect,hit.collider.transform.position,hit.collider.transform.rotation);
				}
			}
			// Destructibles have no such guard and take damage on every frame they are hit.
			if(hit.collider.GetComponent<Destructible>())
			{
				hit.collider.GetComponent<Destructible>().TakeDamageWorld(damage);
				if(hitEffect)
				{
					Instantiate(hitEffect,hit.collider.transform.position,hit.collider.transform.rotation);
				}
			}
		}
 
	}
	void CheckSlope()
	{
        RaycastHit2D hit = Physics2D.Raycast(skate.transform.position + transform.right + Vector3.up * 2, -transform.up, 5, mask);// GLOBAL MASK
		RaycastHit2D hit2 = Physics2D.Raycast(skate.transform.position - transform.right + Vector3.up * 2, -transform.up, 5, mask);
		if(hit.collider && hit2.collider)
		{
			// The downward rays one unit either side give two ground points; e.g. (1, 0.5) minus
			// (-1, 0) is (2, 0.5), a direction rising to the right.
			Vector3 slope = hit.point - hit2.point;
			slope = slope.normalized;
			Debug.Log(slope);
			skate.transform.right = slope;
			if(skate.transform.up.y < 0)
			{
				// Flips the sprite when aligning it to the slope turned it upside down (the kick
				// faces left).
				skate.transform.Rotate(Vector3.right * 180);
			}
		}
	}

	public override void Do ()
	{
		base.Do ();
        StartCoroutine(DoCombo());
	}
	IEnumerator DoCombo()
	{
		yield return new WaitForEndOfFrame();
		skate.SetActive(true);
		Hero.instance.blockMovement = false;
		Hero.instance.SetAnimation(0);
        while(skateTime > 0)
        {
                skate.transform.Translate(Vector3.right * skateSpeed * Time.deltaTime);
                skateTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
        }
		// Only the sprite is hidden, so the skate keeps moving, tilting and hitting through
		// waveTime.
		skate.GetComponent<SpriteRenderer>().enabled = false;
        while(waveTime > 0)
        {
                skate.transform.Translate(Vector3.right * skateSpeed * Time.deltaTime);
                waveTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
	}
}
