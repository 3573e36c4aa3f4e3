/*
 * Moves the object each frame by a velocity that gravity changes, starting from initForce when
 * Push is called, or at Start if pushOnStart is set. While the object is falling, a ray of length
 * distFromGround along the motion, filtered by mask, stops it on a non-trigger hit. IsActive
 * reports whether it is still moving.
 */
using UnityEngine;

public class DropAnim : MonoBehaviour {

	public float distFromGround;
	public Vector3 initForce;
	public bool pushOnStart;
	public Vector3 currentForce;
	public LayerMask mask;
	bool active;
	// Use this for initialization
	void Start () 
	{
		if ( pushOnStart )
		{
			Push( );
		}
	}
	
	public void Push()
	{
		active = true;
		currentForce = initForce;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( active )
		{
			UpdateForce( );
			DoAnim( );
		}

	}
	
	 void DoAnim()
	{
		transform.Translate( currentForce  * Time.deltaTime );
		// Ground is only checked while moving down, so the rising part of the arc is never
		// stopped.
		if ( currentForce.y < 0 )
		{
			RaycastHit2D[] hits = Physics2D.RaycastAll( transform.position, currentForce.normalized, distFromGround, mask );
			foreach( RaycastHit2D hit in hits )
			{
				if ( !hit.collider.isTrigger )
				{
					active = false;
				}
			}
		}
	}
	
	public bool IsActive()
	{
		return active;
	}
		
	 void UpdateForce()
	{
		currentForce += (Vector3)( Physics2D.gravity ) * Time.deltaTime;
	}
}
