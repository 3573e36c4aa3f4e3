/*
 * When the hero's collider enters the trigger, spawns the optional effect, adds count energy to
 * HeroStats and destroys the pickup. A pickup whose DropAnim is still falling is ignored, so it
 * can only be collected after it lands.
 */
using UnityEngine;

public class EnergyPick : MonoBehaviour {

	public GameObject pickUpEffect;
	public int count = 1;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void PickUp()
	{
		if ( pickUpEffect )
		{
			Instantiate( pickUpEffect, transform.position, Quaternion.identity );
		}
		
		HeroStats.instance.AddEnergy( count );
		Destroy( gameObject );
	}
	
	void OnTriggerEnter2D( Collider2D coll )
	{
			if ( coll.transform == Hero.instance.transform )
			{
				if ( GetComponent<DropAnim>() && GetComponent<DropAnim>().IsActive() )
				{
					return;
				}
				PickUp( );
			}
	}
}
