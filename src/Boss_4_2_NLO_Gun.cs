/*
 * Drives one boss gun. After an initial delay of timeOffset, it fires a projectile every rate
 * seconds while slowly turning toward the dragon. When TakeDamageWorld brings its health to zero,
 * it stops, spawns explosions over time, notifies the boss and removes its object. The boss
 * toggles its enabled flag between phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_4_2_NLO_Gun : MonoBehaviour {

	public GameObject projectile;

	public int health;

	public float rate;

	public float timeOffset;

	float timer;

	public GameObject explosionEffect;

	public Vector3 offset;

	bool active;

	// Use this for initialization
	void Start () 
	{
		timer=timeOffset;
		active=true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// active stays false after destruction, so a dying gun neither fires nor aims while its
		// explosions play.
		if(!active)
			return;

		timer-=Time.deltaTime;
		if(timer<=0)
		{
			Shoot();
		}

		AimTo(Dragon_4_2.instance.transform.position);
	}

	void TakeDamageWorld(int dam)
	{
		if(!active)
			return;

		health-=dam;

		if(health<=0)
		{
			Destroy();
		}
	}

	void Destroy()
	{
		active=false;
		Instantiate(explosionEffect, transform.position, transform.rotation);
		StartCoroutine(Explode());

		Boss_4_2_NLO.instance.GunDestroyed();
	}
	IEnumerator Explode()
	{
		// Thirty bursts 0.06 s apart spread the explosion over about 1.8 seconds before the object
		// goes.
		for(int i=0;i<30;i++)
		{
			GameObject effect = Instantiate(explosionEffect, transform.position+Random.insideUnitSphere*10+Vector3.left*3, transform.rotation) as GameObject;
			Destroy(effect, 2.9f);
			
			yield return new WaitForSeconds(0.06f);		
		}
		Destroy(gameObject);
	}

	void Shoot()
	{
		timer=rate;
		
		GameObject bullet = Instantiate(projectile, transform.position+transform.TransformDirection(offset), transform.rotation) as GameObject;
		// The owner is the gun's first child, so the gun object needs at least one child.
		bullet.GetComponent<Projectile_EnergyBall>().owner=transform.GetChild(0).gameObject;
	}

	void AimTo(Vector3 pos)
	{
		Quaternion rot = transform.rotation;
		Vector3 dir=pos-transform.position;
		
		// Lerping by frame time covers only part of the turn each frame, so the gun lags behind a
		// moving dragon.
		rot = Quaternion.Lerp(rot, Quaternion.LookRotation(dir), Time.deltaTime);
		transform.rotation = rot;
	}
}
