/*
 * On DoBehaviour, sets target's active state to enable, or this object's own when no target is
 * assigned.
 */
using UnityEngine;

public class Enable_Event : MonoBehaviour {


	public bool enable;
	public GameObject target;
	// Use this for initialization
	void Start () 
	{
	}

	void DoBehaviour()
	{
		if ( !target )
		{
			gameObject.SetActive( enable );
		}
		else
		{
			target.SetActive( enable );
		}
	}
}
