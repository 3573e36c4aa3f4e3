/*
 * Shows the In sprite on obj while the hero is inside this trigger and the Out sprite after the
 * hero leaves.
 */
using UnityEngine;

public class Trigger_SpriteChange : MonoBehaviour {
	
	public Sprite In, Out;
	
	public GameObject obj;
	
	void OnTriggerEnter2D(Collider2D collider) 
	{
		if(collider.transform == Hero.instance.transform)
			obj.GetComponent<SpriteRenderer>().sprite = In;
	}
	
	void OnTriggerExit2D(Collider2D collider) 
	{
		if(collider.transform == Hero.instance.transform)
			obj.GetComponent<SpriteRenderer>().sprite = Out;
	}
}
