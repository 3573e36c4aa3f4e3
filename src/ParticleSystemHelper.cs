/*
 * Switches emission off or on for each direct child's ParticleSystem; switching it off stops new
 * particles, while the ones already emitted play out.
 */
using UnityEngine;

public class ParticleSystemHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StopEmmision()
	{
		// Only direct children are checked, not this object's own system or deeper descendants.
		int childCount = transform.childCount;
		for(int i = 0; i < childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if(child.GetComponent<ParticleSystem>())
			{
				child.GetComponent<ParticleSystem>().enableEmission = false;
			}
		}
	}

	public void StartEmmision()
	{
		int childCount = transform.childCount;
		for(int i = 0; i < childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if(child.GetComponent<ParticleSystem>())
			{
				child.GetComponent<ParticleSystem>().enableEmission = true;
			}
		}
	}
}
