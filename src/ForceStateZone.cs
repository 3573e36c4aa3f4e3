/*
 * On entry, switches the hero to the skate state given by onSkate by calling ChangeState when they
 * differ, and blocks state changes until the hero's collider leaves.
 */
using UnityEngine;

public class ForceStateZone : MonoBehaviour {

	public bool onSkate;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter2D( Collider2D col )
	{
		if ( col == Hero.instance.collider2D )
		{
			if ( Hero.instance.onSkate != onSkate )
			{
				Hero.instance.ChangeState( );
			}
		
			Hero.instance.canChangeState = false;
		}
	}
	
	void OnTriggerExit2D( Collider2D col )
	{
	if ( col == Hero.instance.collider2D )
		{
			Hero.instance.canChangeState = true;
		}
	}
}
