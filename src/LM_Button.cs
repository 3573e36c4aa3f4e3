/*
 * A button the hero can use within useDist: Update registers it as the hero's interactionObject
 * while in range. DoTrick plays audio, swaps to onSprite, sends DoBehaviour to targetObj without
 * requiring a receiver, and hides the helper; with once set it works a single time.
 */
using UnityEngine;

public class LM_Button : MonoBehaviour {

	public float useDist;
	public Sprite onSprite;
	public GameObject targetObj;

	public bool once;
	bool used;
	public PressHelper helper;
	// Use this for initialization
	void Start () 
	{
		if ( helper )
		{
			// Hands this button to the helper.
			helper.Init( this );
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( Vector2.Distance( Hero.instance.transform.position, transform.position ) <= useDist )
		{
			Hero.instance.interactionObject = gameObject;
		}
		else
		{
			// Clears the hero's interactionObject only while it still points here, so another
			// object's claim is not wiped.
			if ( Hero.instance.interactionObject == gameObject )
			{
				Hero.instance.interactionObject = null;
			}
		}
	}
	
	void DoTrick()
	{
		if ( once && used )
		{
			return;
		}
		if ( audio )
		{
			audio.Play( );
		}
		if ( onSprite )
		{
			GetComponent<SpriteRenderer>().sprite = onSprite;
		}
		if ( targetObj )
		{
			targetObj.SendMessage( "DoBehaviour", SendMessageOptions.DontRequireReceiver );
		}
		used = true;
		
		if ( helper )
		{
			helper.gameObject.SetActive( false );
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere( transform.position, useDist );
	}
}
