/*
 * Flying island stage, reached through its static instance. Start makes the hero kinematic and
 * blocks his movement. Hit shakes the camera and spawns an effect. Hit2 does the same, then also
 * stops the Animator, shows the dust, enables any Wagon and frees the hero. Finish locks the hero
 * again and sets the animator state to 1. GetInfo sends an enemy to teleport beside a random
 * engine and attack it. EngineDestroyed removes every engine on that side and tilts the island
 * toward it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Island_5_1 : MonoBehaviour
{
	public GameObject hitEffect;
	public GameObject dustEffect;
	public Vector3 hitEffectOffset;
	public float shakePower;
	public float shakeSpeed;
	public static Island_5_1 instance;
	public float rotateAngle;
	public List<Engine_5_1> engines = new List<Engine_5_1>();

	// Use this for initialization
	void Start () 
	{
		instance = this;

		Hero.instance.rigidbody2D.isKinematic = true;
		Hero.instance.blockMovement = true;
	}
	
	public void Hit()
	{
		Debug.Log("Shake");

		Camera.main.GetComponent<CameraShake>().ShakeOnce(shakeSpeed, shakePower);

		if(hitEffect)
		Instantiate(hitEffect,transform.position + hitEffectOffset,transform.rotation);
	}

	public void Hit2()
	{
		Debug.Log("Shake2");
		GetComponent<Animator>().enabled = false;
		Camera.main.GetComponent<CameraShake>().ShakeOnce(shakeSpeed, shakePower);

		if(hitEffect)
			Instantiate(hitEffect,transform.position + hitEffectOffset,transform.rotation);

		if(dustEffect)
			dustEffect.SetActive(true);

		if(GetComponent<Wagon>())
		GetComponent<Wagon>().enabled = true;

		Debug.Log("Test");

		Hero.instance.rigidbody2D.isKinematic = false;
		// Clearing groundVelocity keeps the hero from carrying leftover motion once he is
		// released.
		Hero.instance.groundVelocity = Vector3.zero;
		Hero.instance.blockMovement = false;
	}

	public void Finish()
	{
		GetComponent<Animator>().enabled = true;

		GetComponent<Animator>().SetInteger("state",1);

		Hero.instance.rigidbody2D.isKinematic = true;
		Hero.instance.blockMovement = true;

		if(GetComponent<Wagon>())
		GetComponent<Wagon>().enabled = true;
	}

	IEnumerator Rotate(bool right)
	{
		float angle = 0;

		if(right)
			angle += -rotateAngle;
		else
			angle += rotateAngle;

		// A right engine tilts the island by minus rotateAngle on z, and a left one by plus
		// rotateAngle.
		Vector3 newAngles = transform.eulerAngles + (Vector3.forward * angle);


		// DeltaAngle compares wrapped angles, so a target stored as 370 still matches a reading of
		// 10. MoveTowardsAngle turns it 10 degrees per second.
		while(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, newAngles.z)) > 0.01f)
		{
			Vector3 angles = transform.eulerAngles;
			angles.z = Mathf.MoveTowardsAngle(angles.z, newAngles.z, Time.deltaTime * 10);
			transform.eulerAngles = angles;
			yield return new WaitForEndOfFrame();
		}
	}

	public void GetInfo(GameObject go)
	{
		Enemy e = go.GetComponent<Enemy>();
		// The integer Random.Range excludes Count, so any remaining engine can be chosen.
		int engineIndex = Random.Range(0,engines.Count);

		e.enemyToAttack = engines[engineIndex].GetComponent<Enemy>();

		e.teleport.teleportPoints = new Transform[1]{engines[engineIndex].point};

		e.StartTeleport();
		e.teleport.parent_after_teleport = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void EngineDestroyed(bool right)
	{
		// Matching on the right flag removes every engine on that side, not only the one that was
		// destroyed.
		engines.RemoveAll(e => e.right == right);

		StartCoroutine(Rotate(right));
	}
}
