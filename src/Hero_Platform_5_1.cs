/*
 * Hero-controlled platform that drifts within a square around its start. Each frame, hero input
 * sets force, force decays by drag, and it is added to offset. The offset is clamped to range, and
 * the position is set from it on the next frame. Hit input fires a projectile and a muzzle effect.
 * End freezes control and moves the platform back to its start, where its Animator is then
 * switched on.
 */
using UnityEngine;
using System.Collections;

public class Hero_Platform_5_1 : MonoBehaviour 
{
	//Battle Zone offset

	public Vector3 offset;

	public Vector3 pos;

	public float speed;

	public float range;

	public float drag;

	public Vector3 force;

	public GameObject projectile;

	public GameObject shootEffect;

	public Vector3 fireOffset;

	public static Hero_Platform_5_1 instance;

	public Transform head;

	public bool end;

	public Animator anim;

	public GameObject engineEffects;

	// Use this for initialization
	void Start () 
	{
		// pos is the centre of the square for the whole fight and the place End returns to.
		pos = transform.position;
		anim = GetComponent<Animator>();
		anim.enabled = false;
		instance = this;

		GUI_Zone_Helper.instance.SwitchToSpecialAttackIcon();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(end)
			return;

		// This uses the offset from the previous frame, so the changes below show up one frame
		// later.
		transform.position = pos + offset;

		// Move overwrites force at the end of every frame, so this decay only trims the latest
		// push. With speed 5, delta 0.02 and full input the push is 0.1, and drag 1 leaves 0.08.
		force = Vector3.MoveTowards(force,Vector3.zero,drag * Time.deltaTime);

		offset += force;

		// With range 2 the platform stays within 2 units of its start on each axis.
		offset.x = Mathf.Clamp(offset.x, -range, range);
		offset.y = Mathf.Clamp(offset.y, -range, range);

		Move(new Vector3(Hero.instance.inputH,Hero.instance.inputV,0));
	}
	
	void Move (Vector3 vec)
	{
		if(end)
			return;

		force = vec * Time.deltaTime * speed;
	}

	void OnHitInput()
	{
		Shoot ();
	}
	
	public void TakeDamageWorld (int dam)
	{
		Hero.instance.TakeDamage(dam);
	}

	void StartShoot()
	{
		Debug.Log("Shoot");
	}

	public void End()
	{
		end = true;
		StartCoroutine(EndIt());
	}

	public void EndPhase1()
	{
		Camera.main.GetComponent<CameraController>().lookAtPlayer = false;

		if(engineEffects)
			engineEffects.SetActive(false);
	}

	public void Win()
	{
		Game.instance.Win();
	}

	IEnumerator EndIt()
	{
		Camera.main.GetComponent<CameraController>().enabled = true;

		Camera.main.GetComponent<CameraController>().lookAtPlayer = true;

		Camera.main.GetComponent<CameraController>().hero = transform;

		// MoveTowards reaches pos exactly, so the loop ends.
		while(transform.position != pos)
		{
			transform.position = Vector3.MoveTowards(transform.position,pos,Time.deltaTime * speed);
			yield return new WaitForEndOfFrame();
		}

		// The Animator stays off from Start until the platform is back in place.
		anim.enabled = true;
	}

	public void Shoot()
	{
		if(end)
			return;

		if (shootEffect) 
		{
			GameObject eff = Instantiate(shootEffect, transform.position + fireOffset, Quaternion.identity) as GameObject;
			// Parenting to head makes the effect follow the platform as it moves.
			eff.transform.parent = head;
		}

		if(projectile)
		{
			GameObject ball = Instantiate(projectile, transform.position + fireOffset, Quaternion.LookRotation(Vector3.right)) as GameObject;
			ball.GetComponent<Projectile_EnergyBall>().owner = gameObject;
		}
	}

}
