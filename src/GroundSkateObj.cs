/*
 * Attaches itself to any GroundSkate it collides with by asking that skate to connect it.
 */
using UnityEngine;

public class GroundSkateObj : MonoBehaviour {
	void OnCollisionEnter2D(Collision2D col)
	{
		Debug.Log (col.transform.name);
		if (col.transform && col.transform.GetComponent <GroundSkate> ()) {
			col.transform.GetComponent<GroundSkate>().ConnectObj(this);		
		}
	}
}
