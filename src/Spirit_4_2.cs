/*
 * Drives a boss that hops between two points on a timer. As its Enemy health drops past each entry
 * of healthToTeleport, it moves to a third point and runs a shooting pattern. The pattern marks
 * random targets along x and fires projectiles given each target's horizontal distance and height.
 * It then returns the boss to hopping state 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spirit_4_2 : MonoBehaviour {

	public Transform[] points;

	public int[] healthToTeleport;

	public float teleportRate;

	float teleportTimer;

	public int currentPoint;

	public int state;

	int currentHealthNum;

	public GameObject projectile;

	public int shootCount;
	public float fireRate;
	public float spread;

	bool shooting;

	public Transform firePoint;

	public GameObject mark;
	public float markRate;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTimers();
		CheckState();
	}

	void TeleportToNextPoint()
	{
		// Only points 0 and 1 alternate; from index 2 nothing changes here, and the hop goes to
		// point 2 again.
		if(currentPoint==0)
		{
			currentPoint=1;
		}
		else if(currentPoint==1)
		{
			currentPoint=0;
		}

		Teleport(points[currentPoint].position);

		teleportTimer=teleportRate;
	}

	void UpdateTimers()
	{
		teleportTimer-=Time.deltaTime;
	}

	void Teleport(Vector3 pos)
	{
		transform.position=pos;
		EndTeleport();
	}

	void Teleport(int point)
	{
		transform.position=points[point].position;
		currentPoint=point;
		EndTeleport();
	}

	void EndTeleport()
	{

	}

	void ShootPattern(Vector3 point)
	{
		GameObject proj=Instantiate(projectile, transform.position, Quaternion.LookRotation(Vector3.right)) as GameObject;
		// targetDist is positive when the mark lies right of the spirit, and targetHeight is
		// positive when the mark lies below it.
		proj.GetComponent<TestProjectile>().targetDist=point.x-transform.position.x;
		proj.GetComponent<TestProjectile>().targetHeight=transform.position.y-point.y;
	}

	IEnumerator Shooting()
	{
		
		// This local array shadows the points field and holds the mark positions.
		Vector3[] points=new Vector3[shootCount];
		
		for(int i=0;i<shootCount;i++)
		{
			// With spread 4, a random value of -0.5 places the mark 2 units left of firePoint.
			float random=Random.Range(-1f, 1f);
			points[i]=firePoint.position+Vector3.right*random*spread;
			Instantiate(mark, points[i], Quaternion.identity);
			yield return new WaitForSeconds(markRate);
		}
		
		yield return new WaitForSeconds(2f);
		
		for(int i=0;i<shootCount;i++)
		{
			ShootPattern(points[i]);
			yield return new WaitForSeconds(fireRate);
		}
		
		yield return new WaitForSeconds(2f);
		
		// currentPoint becomes 0 while the spirit still stands at point 2, so the next hop goes to
		// point 1. The teleport timer kept running during state 1, so that hop may come at once.
		currentPoint=0;
		state=0;
	}

	void CheckState()
	{
		if(state==0)
		{
			if(teleportTimer<=0)
			{
				TeleportToNextPoint();
			}

			// Thresholds are used in order, at most one per frame; an Enemy component is required.
			if(currentHealthNum<healthToTeleport.Length && GetComponent<Enemy>().health<=healthToTeleport[currentHealthNum])
			{
				state=1;

				currentHealthNum++;
			}
		}
		else if(state==1)
		{
			// currentPoint becomes 2 on the first frame of state 1, so the teleport and the
			// coroutine start happen only once per entry.
			if(currentPoint!=2)
			{
				Teleport(2);
				if(!shooting)
					StartCoroutine(Shooting());
			}
		}
	}
}
