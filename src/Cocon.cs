/*
 * A cocoon that wobbles in rotation and scale while the hero is within dist, or while mustExplode
 * is set, counting its timer down only during that wobble. At zero it is destroyed and spawns its
 * enemy and effect. Losing all health through TakeDamageWorld instead destroys it and spawns the
 * effect and every prefab.
 */
using UnityEngine;

public class Cocon : MonoBehaviour {
	public float shakePower,shakeSpeed,rotatePower,rotateSpeed;
	float rotateTime,shakeTime;
	Vector3 startRot;
	Vector3 startScale;
	float timer;
	public float timeToExplode;
	public GameObject enemy;
	public GameObject[] prefabs;// upon player 
	public GameObject effect;
	public float dist;
	public int health;// for cocon on player

	public bool mustExplode;
	void Start ()
	{
		startScale = transform.localScale;
		startRot = transform.eulerAngles;
		// The countdown starts full and drains only while Shake runs.
		timer = timeToExplode;
	}
	void Update ()
	{
		if(timer <= 0)
		{
			Explode();
		}else if(health <= 0)
		{
			ExplodePlayer();
		}
		if(Vector2.Distance(Hero.instance.transform.position,transform.position) < dist && !mustExplode)
		{
			Shake();
			timer -= Time.deltaTime;
		}
		if(mustExplode)
		{
			Shake();
			timer -= Time.deltaTime;
		}
	}

	void Shake()
	{
		rotateTime += Time.deltaTime * rotateSpeed;
		
		shakeTime += Time.deltaTime * shakeSpeed;
		// PingPong over twice the power, minus the power, swings from -power to +power.
		float offsetRot = Mathf.PingPong(rotateTime,rotatePower * 2);
		float offsetShake = Mathf.PingPong(shakeTime,shakePower * 2);
		// The factor equals 1 - timer/timeToExplode, so the wobble grows from nothing to full:
		// with timeToExplode 4 and timer 1, the swing is scaled by 0.75.
		offsetRot = (offsetRot - rotatePower) * (timeToExplode / timeToExplode - timer / timeToExplode);
		offsetShake = (offsetShake - shakePower) * (timeToExplode / timeToExplode - timer / timeToExplode);
		Vector3 rot = Vector3.forward * offsetRot;
		Vector3 scale = Vector3.one * offsetShake;
		transform.eulerAngles = startRot + rot;// eulerAngles
		transform.localScale = startScale + scale;
	}

	void Explode()
	{
		Destroy(gameObject);
		if(enemy)
		{
			Instantiate(enemy,transform.position + Vector3.up,Quaternion.identity);
		}
		if(effect)
		{
			Instantiate(effect,transform.position + Vector3.up,Quaternion.identity);
		}

	}
	void ExplodePlayer()
	{
		Destroy(gameObject);
		if(effect)
		{
			Instantiate(effect,transform.position + Vector3.up,Quaternion.identity);
		}
		for(int i = 0 ; i < prefabs.Length ; i ++)
		{
			Instantiate(prefabs[i],transform.position + Vector3.up,Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Reached by name through SendMessage, as the fire-drive combo does.
	/// </summary>
	void TakeDamageWorld(int dam)
	{
		health -= dam;
	}
}
