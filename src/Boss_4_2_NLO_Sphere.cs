/*
 * Moves a boss sphere through one fixed cycle. On start it travels to startPos plus offset, then
 * shows a charge effect for chargeTime. It then fires once, damaging the dragon if the dragon lies
 * within angle degrees of the negative x direction. Two seconds after the shot, it returns to
 * where it spawned and destroys itself. Each stage ends by starting the next stage's coroutine,
 * and Explode only spawns an effect, leaving removal of the object to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_2_NLO_Sphere : MonoBehaviour {

	public float speed;

	public GameObject chargeEffect;

	public GameObject damagePrefab;

	public float chargeTime;

	Vector3 startPos;
	public Vector3 offset;

	public int damage;

	public float angle;

	public GameObject sphereExplosion;

	// Use this for initialization
	void Start () 
	{
		startPos=transform.position;



		MoveTo(startPos+offset, true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 dir=Dragon_4_2.instance.transform.position-transform.position;
	}

	public void Do()
	{

	}

	public void StartCharge()
	{
		StartCoroutine(Charge());
	}

	public void MoveTo(Vector3 to, bool charge)
	{
		StartCoroutine(Move(to, charge));
	}

	public void StartShoot()
	{
		StartCoroutine(Shoot());
	}

	IEnumerator Move(Vector3 end, bool charge)
	{
		// The loop ends on exact arrival, which MoveTowards reaches once the remaining distance
		// fits within one step of speed times frame time.
		while(transform.position!=end)
		{
			transform.position=Vector3.MoveTowards(transform.position, end, Time.deltaTime*speed);
			yield return new WaitForEndOfFrame();
		}
		EndMove(charge);
	}

	IEnumerator Charge()
	{
		GameObject effect = Instantiate(chargeEffect, transform.position, Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(chargeTime);
		// EndCharge starts the shot before the charge effect is removed.
		EndCharge();
		Destroy(effect);

	}
	IEnumerator Shoot()
	{
		yield return new WaitForEndOfFrame();
		Instantiate(damagePrefab, transform.position, Quaternion.identity);

		Vector3 dir=Dragon_4_2.instance.transform.position-transform.position;
		
		// With angle 30, a dragon straight along negative x is at 0 degrees and is hit; one
		// directly above is at 90 degrees and is missed.
		if(Vector3.Angle(dir, -Vector3.right)<angle)
		{
			Dragon_4_2.instance.TakeDamageWorld(damage);
		}

		yield return new WaitForSeconds(2);
		
		EndShoot();

	}

	public void EndCharge()
	{
		StartShoot();
	}

	public void Explode()
	{
		if(sphereExplosion)
		{
			Instantiate(sphereExplosion, transform.position, Quaternion.identity);
		}
	}

	public void EndMove(bool charge)
	{
		// A false charge flag marks the return trip, after which the sphere removes itself.
		if(charge)
		{
			StartCharge();
		}
		else
		{	
			Destroy(gameObject);
		}

	}
	public void EndShoot()
	{
		MoveTo(startPos, false);

	}
}
