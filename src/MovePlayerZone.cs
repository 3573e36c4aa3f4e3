/*
 * On each physics step the hero stays inside the trigger, passes dir to the hero's AddMove.
 */
using UnityEngine;

public class MovePlayerZone : MonoBehaviour {


	public Vector3 dir;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerStay2D( Collider2D col )
	{
		if ( col.transform == Hero.instance.transform )
		{
			Hero.instance.AddMove( dir );
		}
	}

}
