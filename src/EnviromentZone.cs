using UnityEngine;

public class EnviromentZone : MonoBehaviour {

	public GameObject landingEffect;
	public GameObject landingEffectLegs;

	GameObject lastLandingEffect;
	GameObject lastLandingEffectLegs;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update()
	 {
	
	}


	/// <summary>
	/// The hero's current landing effects are saved on entry and restored on exit. Null zone
	/// effects leave the hero's own effects in place.
	/// </summary>
	void OnTriggerEnter2D( Collider2D col )
	{
		if ( col.gameObject == Hero.instance.gameObject )
		{
				// The previous values are always saved, even when the zone does not override them.
				lastLandingEffect = Hero.instance.landingEffect;
				if ( landingEffect )
				{
					Hero.instance.landingEffect = landingEffect;
				}
				
				lastLandingEffectLegs = Hero.instance.landingEffectLegs;
				
				if ( landingEffectLegs )
				{
					Hero.instance.landingEffectLegs= landingEffectLegs;
				}
		}
	}
	
		
	void OnTriggerExit2D( Collider2D col )
	{
		if ( col.gameObject == Hero.instance.gameObject )
		{
			// What the zone replaced is restored, even when the saved value was null.
			if ( landingEffect )
			{
				Hero.instance.landingEffect = lastLandingEffect;
			}
			
			if ( landingEffectLegs )
			{
				Hero.instance.landingEffectLegs= lastLandingEffectLegs;
			}
		}
	}
}
