/*
 * A burnable object that fades and grows in at Start unless appeared is set, and accepts Ignite
 * only once it is mostly visible. Ignite starts a fire that damages the hero and Enemies within
 * range once per second and fades the sprite over fireTime seconds; when that time is up it
 * destroys itself and its fire effect. Ignite also ignites each linked Explosive_Obj, which can in
 * turn activate one of these through its spot field.
 */
using UnityEngine;
using System.Collections;

public class Flamable_Object : MonoBehaviour {

	public float fireTime;
	public GameObject fireEffect;
	public int damage;
	public float range;
	float timer;
	bool onFire;
	float fireTimer;
	GameObject effect;
	public Explosive_Obj[] objsToIgnite;
	Color startColor;
	Vector3 startScale;
	SpriteRenderer renderer;
	bool canFire;
	public bool appeared;
	// Use this for initialization
	void Start () 
	{
		fireTimer = fireTime;
		renderer = GetComponent<SpriteRenderer>();
		canFire = true;
		startColor = renderer.color;
		startScale = transform.localScale;
		if ( !appeared)
		{
			Appear( );
		}
	}
	
	
	public IEnumerator EAppear()
	{
		transform.localScale = Vector3.zero;
		canFire = false;
		Color col = startColor;
		Debug.Log( startColor );
		col.a = 0;
		while( col.a < startColor.a )
		{
			// Scale follows the current alpha, so size and opacity grow together.
			transform.localScale = Vector3.Lerp( Vector3.zero, startScale, col.a );
			// Each frame closes deltaTime/2 of the remaining gap: at 60 fps with a start alpha of
			// 1, alpha passes 0.7 after about 144 frames, roughly 2.4 s.
			col.a = Mathf.Lerp( col.a, startColor.a, Time.deltaTime / 2 );
			renderer.color = col;
			yield return new WaitForEndOfFrame( );
			// Ignite is ignored until alpha exceeds 0.7.
			if ( col.a > 0.7f )
			{
				canFire = true;
			}
		}
	}
	
	public void Appear()
	{
		StartCoroutine( EAppear( ) );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( onFire )
		{
			timer -= Time.deltaTime;
			fireTimer -= Time.deltaTime;
			Color col = startColor;
			// Alpha is fireTimer/fireTime rather than a share of the start alpha: with fireTime 4,
			// after 1 s it is 0.75.
			col.a = fireTimer / fireTime;
			renderer.color = col;
			
			// timer is set to 1 by Ignite, so the first damage tick comes one second after
			// ignition and then every second.
			if ( timer <= 0 )
			{
				timer = 1;
				if ( Vector2.Distance( transform.position, Hero.instance.transform.position ) < range )
				{
					Hero.instance.TakeDamage( damage );
				}
				
				Collider2D[] cols = Physics2D.OverlapCircleAll( transform.position, range);
				foreach( Collider2D other in cols )
				{
					if ( other.GetComponent< Enemy >( ) )
					{
						other.GetComponent< Enemy > ().TakeDamage( damage, gameObject, false );
					}
				
				}

			}
			
			if ( fireTimer <= 0 )
			{
				Destroy( effect );
				Destroy( gameObject );
			}
		}
	}
	
	
	public void Ignite()
	{
		Debug.Log( "Appeared" );
		// A repeat Ignite, or one during the fade-in, does nothing.
		if ( onFire || !canFire )
		{
			return;
		}
		
		timer = 1;
		onFire = true;
		if ( fireEffect )
		{
			effect = Instantiate( fireEffect, transform.position - Vector3.forward, Quaternion.identity ) as GameObject;

		}
		
		foreach( Explosive_Obj obj in objsToIgnite )
		{
			obj.Ignite( );
		}
		
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere( transform.position, range );
	}
	
}
