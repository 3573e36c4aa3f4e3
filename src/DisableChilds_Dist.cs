/*
 * Switches this object's children on when the hero is within dist of it and off when farther,
 * checking each frame. The enable flag holds the last applied state, so children are switched only
 * when the hero crosses the boundary, not every frame. With ignoreKinematic set, children that had
 * a kinematic 2D rigidbody at Start are listed once and left untouched by both switches.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableChilds_Dist : MonoBehaviour
{
	public float dist = 50;
	bool enable;
	bool firstUpdate;
	public bool ignoreKinematic;
	/// <summary>
	/// Filled only in Start and only when ignoreKinematic is set, so children added later are never
	/// in it.
	/// </summary>
	List<GameObject> ignore = new List<GameObject>();

	public DisableChilds_Dist()
	{
	}

	// Use this for initialization
	void Start()
	{
		enable = true;
		firstUpdate = true;
		if (ignoreKinematic)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).rigidbody2D && transform.GetChild(i).rigidbody2D.isKinematic)
					ignore.Add(transform.GetChild(i).gameObject);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Hero.instance)
		{
			// A distance exactly equal to dist counts as out of range: with dist 50, a hero 50
			// units away disables the children.
			if (Vector2.Distance(transform.position, Hero.instance.transform.position) < dist)
			{
				if (!enable)
					EnableObjs();
			}
			else
			{
				if (enable)
					DisableObjs();
			}
		}
	}

	void EnableObjs()
	{
		if (!ignoreKinematic)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				bool dontdo = false;
				foreach (GameObject obj in ignore)
				{
					if (transform.GetChild(i).gameObject == obj)
						dontdo = true;
				}
				if (!dontdo)
					transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		enable = true;
	}

	void DisableObjs()
	{
		if (!ignoreKinematic)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				bool dontdo = false;
				foreach (GameObject obj in ignore)
				{
					if (transform.GetChild(i).gameObject == obj)
						dontdo = true;
				}
				if (!dontdo)
					transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		enable = false;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, dist);
	}
}
