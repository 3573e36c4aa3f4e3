/*
 * A platform that arms itself when the hero touches it from within angle degrees of its up
 * direction. It then blinks, faster as the countdown runs, and after time seconds explodes,
 * spawning explodeEffect and destroying itself and its linked objs. Gizmos show the landing cone
 * and the yOffset lines.
 */
using UnityEngine;
using System.Collections;

public class ExplodingIslands : MonoBehaviour {

	public float angle;
	public float yOffset;
	float timer;
	public float timeToBlink;
	public float time;
	
	public bool on;
	public Color blinkColor;
	public GameObject[] objs;
	public GameObject explodeEffect;
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( on )
		{
			timer += Time.deltaTime;
			timeToBlink -= Time.deltaTime;
			// The first blink comes when the inspector value of timeToBlink runs out; each later
			// delay is set inside Blink.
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
	
	IEnumerator Blink()
	{
		// The gap to the next blink shrinks as the timer grows: with time 5, timer 2 gives 0.6 s
		// and timer 4.5 gives 0.1 s.
		timeToBlink = 1 - timer / time ;
		ChangeColor( blinkColor );
		yield return new WaitForSeconds( 0.1f );
		ChangeColor( Color.white );
		// Ends this coroutine, and also any other coroutine this component has started.
		StopAllCoroutines( );

	}
	
	void Explode()
	{
		if ( explodeEffect )
		{
			Instantiate( explodeEffect, transform.position, Quaternion.identity );
		}
		if ( objs.Length > 0 )
		{
			foreach( GameObject obj in objs )
			{
				Destroy( obj );
			}
		}
		
		Destroy( gameObject );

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
	

	void OnCollisionEnter2D( Collision2D col)
	{
		foreach( ContactPoint2D contact in col.contacts )
		{
			// The hero's position is moved onto this object's z so the angle is measured in the 2D
			// plane. With angle 45, a hero straight above gives 0° and arms the platform; a hero
			// level with its side gives 90° and does not.
			if ( col.transform == Hero.instance.transform )
			{
				Vector3 vec = Hero.instance.transform.position;
				vec.z = transform.position.z;
				Vector3 dir = vec - transform.position;
				if ( Vector3.Angle( transform.up, dir ) < angle )
				{
					on = true;
				}

			}
		}
	}

	void OnDrawGizmos () 
	{
		// Each line blends up and right by angle/90 and is 10 units long; for angle 45 they lean
		// 45° to each side.
		Vector3 dir = transform.position +  ( transform.up * ( ( 90 - angle ) / 90 )  +  Vector3.right * ( angle / 90 ) ) * 10;
		Vector3 dir2 = transform.position +  ( transform.up * ( ( 90 - angle ) / 90  )  +  -Vector3.right * ( angle / 90 ) ) * 10;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine( transform.position, dir );
		Gizmos.DrawLine( transform.position, dir2 );
		
		Gizmos.color = Color.green;
		// Green line yOffset above the centre and red line yOffset below it, each 6 units wide.
		Gizmos.DrawLine( transform.position + ( Vector3.up * yOffset + Vector3.right * 3 ), transform.position + ( Vector3.up * yOffset - Vector3.right * 3 ) );
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine( transform.position + ( -Vector3.up * yOffset + Vector3.right * 3 ), transform.position + ( -Vector3.up * yOffset - Vector3.right * 3 ) );
	}
}
