/*
 * An object that shows a fire effect once Ignite is called, then blinks faster and faster. After
 * time seconds it explodes: it damages the hero if within range and each Enemy collider in range,
 * destroys its linked objs, then removes itself and its fire. TakeDamageWorld is a separate
 * reaction: it spawns spawnEffect at spawnOffset and activates the spot Flamable_Object without
 * igniting this one. Flamable_Object calls Ignite on the objects it lists.
 */
using UnityEngine;
using System.Collections;

public class Explosive_Obj : MonoBehaviour {

	 float timer;
	public float timeToBlink;
	public float time;
	
	public bool on;
	public Color blinkColor;
	public GameObject[] objs;
	public GameObject explodeEffect;
	public GameObject fireEffect;
	GameObject fire;
	public int Damage;
	public float range;
	public Vector3 spawnOffset;
	
	public Flamable_Object spot;
	
	public GameObject spawnEffect;
	
	
	// Update is called once per frame
	void Update () 
	{
		if ( on )
		{
			timer += Time.deltaTime;
			timeToBlink -= Time.deltaTime;
			if ( timeToBlink <= 0 )
			{
				StartCoroutine( Blink( ) );
			}
		
			if ( timer >= time )
			{
				Explode( );
			}
		}
	}
	
	public void Ignite()
	{
		on = true;
		// The fire is placed one unit along negative z from this object.
		fire = Instantiate( fireEffect, transform.position - Vector3.forward, Quaternion.identity ) as GameObject;

	}
	
	void Explode()
	{
		if ( explodeEffect )
		{
			Instantiate( explodeEffect, transform.position - Vector3.forward, Quaternion.identity );
		}
		if ( objs.Length > 0 )
		{
			foreach( GameObject obj in objs )
			{
				Destroy( obj );
			}
		}
		
		// The hero is tested by 2D distance rather than by the overlap below, so it takes Damage
		// once however many colliders it has.
		if ( Vector2.Distance( transform.position, Hero.instance.transform.position ) < range )
		{
			Hero.instance.TakeDamage( Damage );
		}
		
		Collider2D[] cols = Physics2D.OverlapCircleAll( transform.position, range);
		foreach( Collider2D col in cols )
		{
			// An Enemy with several colliders in range is damaged once per collider.
			if ( col.GetComponent< Enemy >( ) )
			{
				col.GetComponent< Enemy > ().TakeDamage( Damage, gameObject, false );
			}
		
		}
		
		Destroy( gameObject );
		Destroy( fire );
	}
	
	void ChangeColor( Color col )
	{
		if ( GetComponent<SpriteRenderer>() )
		{
			GetComponent<SpriteRenderer>().color = col ;
		}
		
		if ( objs.Length > 0 )
		{
			foreach( GameObject obj in objs )
			{
				if ( obj.GetComponent<SpriteRenderer>() )
				{
					obj.GetComponent<SpriteRenderer>().color = col ;
				}
			}
		}
	}
	
	IEnumerator Blink()
	{
		// As the timer nears time the gap shrinks: with time 4, timer 3 gives 0.25 s between
		// blinks.
		timeToBlink = 1 - timer / time ;
		ChangeColor( blinkColor );
		yield return new WaitForSeconds( 0.1f );
		ChangeColor( Color.white );
		StopAllCoroutines( );

	}
		
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere( transform.position, range );
	}
	
	public void TakeDamageWorld( int dam )
	{
		if ( spawnEffect )
		{
			GameObject effect = Instantiate( spawnEffect.gameObject,  transform.position + spawnOffset, Quaternion.identity ) as GameObject;
		}
		
		if ( spot )
		{
			// On its first activation the spot's Start runs, which fades it in unless its appeared
			// flag is set.
			spot.gameObject.SetActive( true );
		}
	}
}
