/*
 * Carries the hero on the eagle. Touching this collider parents the hero to the eagle and sends
 * the eagle off, and standing on other ground while still parented detaches the hero again.
 */
using UnityEngine;

public class Eagle_Collider : MonoBehaviour {
	public Eagle eagle;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(Hero.instance.ground != null && Hero.instance.ground != gameObject && Hero.instance.transform.parent == transform.parent)
		{
			Hero.instance.useGroundVelocity = true;
			Hero.instance.transform.parent = null;
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.transform == Hero.instance.transform)
		{
			Hero.instance.useGroundVelocity = false;
			Hero.instance.transform.parent = transform.parent;
			eagle.state = Eagle.State.FlyToDestination;
		}
	}
}
