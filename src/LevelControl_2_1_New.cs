/*
 * Drives a truck sideways each frame and knocks down every Car_2_1 found at start once the truck
 * gets near it. A hero who drops below this object is put 5 units above lastCar and damaged.
 * TruckZone triggers reach this class through the static instance set in Start, either turning the
 * truck back or placing it at a new point, which also pans the camera to the truck and then back
 * to the hero.
 */
using UnityEngine;
using System.Collections;

public class LevelControl_2_1_New : MonoBehaviour 
{
	
	public Car_2_1[] cars;
	public GameObject[] colls;
	
	public static LevelControl_2_1_New instance;
	
	public Transform truck;
	
	public float truckSpeed;
	
	public GameObject HitEffect;
	
	public Car_2_1 lastCar;
	public int damage;
	
	bool truckBack;
	
	void Start () 
	{
		instance = this;
		
		cars = FindObjectsOfType(typeof(Car_2_1)) as Car_2_1[];
	}
	

	void Update () 
	{	
		if(!truck)return;
		
		if(Hero.instance.transform.position.y < transform.position.y)
		{
			if(lastCar)
			{
				Hero.instance.transform.position = lastCar.transform.position + Vector3.up * 5;
				Hero.instance.rigidbody2D.velocity = Vector2.zero;
				Hero.instance.TakeDamage(damage);
			}
		}
		
		if(!truckBack)
			truck.Translate(Vector3.right * truckSpeed * Time.deltaTime);
		else
			truck.Translate(-Vector3.right * truckSpeed * Time.deltaTime);
		
		foreach(Car_2_1 c in cars)
		{
			if(truck)
			{
				// The test holds once the truck's x passes the car's x minus 25, so a car at 100
				// is hit when the truck passes 75; moveDown keeps each car from being hit twice.
				if(c.transform.position.x - 25 < truck.transform.position.x && !c.moveDown)
				{
					if(HitEffect)
						Instantiate(HitEffect, c.transform.position - Vector3.right*5, Quaternion.identity);
					
					c.MoveDown();
				}
			}
		}
		
	}
	
	IEnumerator ShowTruck()
	{
		Camera.main.GetComponent<CameraController>().enabled = false;
		

		
		Vector3 pos = Camera.main.transform.position;
		
		pos.x = truck.transform.position.x;
		pos.y = truck.transform.position.y;
		
		Hero.instance.blockMovement = true;
		
		while(Vector3.Distance(Camera.main.transform.position, pos) > 2)
		{
			pos.x = truck.transform.position.x;
			pos.y = truck.transform.position.y;
			
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, pos, Time.deltaTime * 40);
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(1f);
		
		
		Vector3 heroPos = pos;
		
		heroPos.x = Hero.instance.transform.position.x;
		heroPos.y = Hero.instance.transform.position.y;
		
		
		Debug.Log("ToHero");
		
		while(Vector3.Distance(Camera.main.transform.position, heroPos) > 2)
		{
			
			
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, heroPos, Time.deltaTime * 40);
			
			yield return new WaitForEndOfFrame();
		}
		
		Hero.instance.blockMovement = false;
		Camera.main.GetComponent<CameraController>().enabled = true;
	}
	
	public void TruckBack()
	{
			truckBack = true;
	}
	
	public void TruckReturn(Vector3 pos)
	{
		// StartCoroutine runs the first pan step before the truck is moved, so that step aims at
		// the old position; later steps track the new one.
		StartCoroutine("ShowTruck");
		
		truck.transform.position = pos;
		truckBack = false;
	}
	
}
