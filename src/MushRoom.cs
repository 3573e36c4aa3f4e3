/*
 * A bouncy mushroom: when the hero touches it from within angle degrees of its up direction, it
 * spawns effect, pushes the hero along transform.up by force, and squashes then restores its
 * scale. Its collider becomes a trigger while the hero is more than yOffset below its centre, and
 * turns solid again once the hero is more than yOffset + 0.7 above it, so the hero can pass up
 * through it from below.
 */
using UnityEngine;
using System.Collections;

public class MushRoom : MonoBehaviour
 {

	public float squezeY;
	public float squezeX;
	public float force;
	
	
	public float restoreSpeed;
	public GameObject effect;
	
	Vector3 scale;
	public float angle;
	public float yOffset;
	// Use this for initialization
	void Start () 
	{
		scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if ( Hero.instance.transform.position.y < transform.position.y - yOffset )
		{
			collider2D.isTrigger = true;
		}
		
		// Between the two thresholds the collider keeps its current mode: with yOffset 1 and the
		// mushroom at y 5, it becomes a trigger below 4 and solid above 6.7.
		if ( Hero.instance.transform.position.y > transform.position.y + yOffset + 0.7f )
		{
			collider2D.isTrigger = false;
		}
	
	}
	
	IEnumerator Jump()
	{
		if ( effect )
		{
			Instantiate( effect, transform.position, transform.rotation );
		}
		
		Hero.instance.Push( transform.up * force );
		Vector3 newScale = scale;
		// With squezeY 0.3, squezeX 0.2 and a scale of (1,1), the squash starts at (1.2, 0.7).
		newScale.y *= ( 1 - squezeY );
		newScale.x *= ( 1 + squezeX );
		// MoveTowards reaches the rest scale exactly, so the loop ends; a 0.3 gap at restoreSpeed
		// 1 takes 0.3 s.
		while( newScale != scale )
		{
			newScale.y = Mathf.MoveTowards( newScale.y, scale.y, Time.deltaTime * restoreSpeed );
			newScale.x = Mathf.MoveTowards( newScale.x, scale.x, Time.deltaTime * restoreSpeed );
			transform.localScale = newScale;
			yield return new WaitForEndOfFrame( );
		}
	}
	
	void OnCollisionEnter2D( Collision2D col)
	{
		foreach( ContactPoint2D contact in col.contacts )
		{
			if ( col.transform == Hero.instance.transform )
			{
				Vector3 vec = Hero.instance.transform.position;
				vec.z = transform.position.z;
				Vector3 dir = vec - transform.position;
				// Same test as the landing cone: the hero's position on this z, measured against
				// transform.up.
				if ( Vector3.Angle( transform.up, dir ) < angle )
				{
					StartCoroutine( Jump( ) );
				}

			
			}
		}
	}
	
	
	void OnDrawGizmos () 
	{
		// For angle 45, the yellow lines lean 45° to each side and are 10 units long.
		Vector3 dir = transform.position +  ( transform.up * ( ( 90 - angle ) / 90 )  +  Vector3.right * ( angle / 90 ) ) * 10;
		Vector3 dir2 = transform.position +  ( transform.up * ( ( 90 - angle ) / 90  )  +  -Vector3.right * ( angle / 90 ) ) * 10;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine( transform.position, dir );
		Gizmos.DrawLine( transform.position, dir2 );
		
		Gizmos.color = Color.green;
		Gizmos.DrawLine( transform.position + ( Vector3.up * yOffset + Vector3.right * 3 ), transform.position + ( Vector3.up * yOffset - Vector3.right * 3 ) );
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine( transform.position + ( -Vector3.up * yOffset + Vector3.right * 3 ), transform.position + ( -Vector3.up * yOffset - Vector3.right * 3 ) );
	}
}
