/*
 * Makes this object the hero's interaction object while the hero is within useRadius of the offset
 * point. On leaving, it clears the claim only if no other object has taken it. Subclasses override
 * Update and DoTrick.
 */
using UnityEngine;

public class Trick_Ramp : MonoBehaviour {

	public Vector3 useOffset;
	protected float dist;
	public float dir = 1;
	public float useRadius = 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// dist is kept in a field so subclasses can read it after calling base.Update.
		dist = Vector2.Distance(((Vector2) transform.position + (Vector2)useOffset), Hero.instance.transform.position);
		if (dist < useRadius) {
			Hero.instance.interactionObject = gameObject;
		}
		else {
			if (Hero.instance.interactionObject == gameObject)
				Hero.instance.interactionObject = null;
		}
	}
	protected virtual void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position + useOffset, useRadius);
	}

	protected virtual void DoTrick() {
		Debug.Log("Trick");
	}
}
