/*
 * Controls the player's dragon. Each frame it places itself at its start position plus an offset
 * driven by the hero's input, clamped to a square of half-width range. A hit input sets the
 * animator state to 1. Shoot spawns the effect and a projectile heading along positive x, then
 * returns the state to 0. Damage to the dragon is passed on to the hero.
 */
using UnityEngine;

public class Dragon_4_2 : MonoBehaviour {

	public Vector3 offset;

	public Vector3 pos;

	public float speed;
	public float range;

	public GameObject projectile;
	public GameObject shootEffect;

	public Vector3 fireOffset;

	public static Dragon_4_2 instance;

	public Transform head;

	public Animator anim;

	// Use this for initialization
	void Start ()
	{
		pos=transform.position;
		instance=this;

		anim.SetInteger("state", 0);

		GUIManager.instance.ShowVerticalControl();
		GUI_Zone_Helper.instance.SwitchToSpecialAttackIcon();

	}
	
	// Update is called once per frame
	void Update () 
	{
		// The position uses last frame's offset and the new input is applied afterwards, so
		// movement shows one frame later.
		transform.position=pos+offset;

		Move (new Vector3(Hero.instance.inputH, Hero.instance.inputV, 0));
	}

	void Move(Vector3 vec)
	{
		offset+=vec*Time.deltaTime*speed;

		// With range 10, an offset of (12, -15) becomes (10, -10).
		offset.x=Mathf.Clamp(offset.x, -range, range);
		offset.y=Mathf.Clamp(offset.y, -range, range);

	}

	void OnHitInput()
	{
		StartShoot();
	}

	public void TakeDamageWorld(int dam)
	{
		Hero.instance.TakeDamage(dam);
	}

	void StartShoot()
	{
		Debug.Log("Shoot");
		anim.SetInteger("state", 1);
	}

	public void Shoot()
	{
		if(shootEffect)
		{
			GameObject effect=Instantiate(shootEffect, transform.position+fireOffset, Quaternion.identity) as GameObject;
			effect.transform.parent=head;
		}

		if(projectile)
		{
			GameObject bullet=Instantiate(projectile, transform.position+fireOffset, Quaternion.LookRotation(Vector3.right)) as GameObject;
			// The projectile prefab must carry a Projectile_EnergyBall component, or this line
			// throws a NullReferenceException.
			bullet.GetComponent<Projectile_EnergyBall>().owner=gameObject;
		}

		anim.SetInteger("state", 0);
	}
}
