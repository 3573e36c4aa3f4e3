/*
 * Shows the assigned part only while the hero's collider is inside this trigger; it is hidden at
 * Start and again on exit.
 */
using UnityEngine;

public class DL_Zone : MonoBehaviour
{
	public GameObject part;

	public DL_Zone()
	{
	}

	// Use this for initialization
	void Start()
	{
		part.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.transform == Hero.instance.transform)
			part.SetActive(true);
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (col.transform == Hero.instance.transform)
			part.SetActive(false);
	}
}
