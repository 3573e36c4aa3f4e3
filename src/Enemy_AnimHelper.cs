/*
 * Forwards Hit, Shoot, SetIdle and ShootOnDeath to the Enemy on the parent, and tints every
 * renderer below this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy_AnimHelper : MonoBehaviour {
	private Enemy enemy;
	// Use this for initialization
	void Start () {
		GetBodyParts(transform);
		enemy = transform.parent.GetComponent<Enemy>();
	}

	private void Hit()
	{
		enemy.Hit();
	}

	private void Shoot()
	{
		enemy.Shoot();
	}

	private void SetIdle()
	{
		enemy.SetIdle();
	}

	public void ShootOnDeath()
	{
		enemy.ShootOnDeath();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public List<Renderer> bodyParts = new List<Renderer>();

	public void SetColor(Color col, float fade)
	{
		// If SetColor runs before any renderers are collected, it searches once more and returns
		// if there are still none.
		if(bodyParts.Count == 0)
		{
			GetBodyParts(transform);
		}
		if(bodyParts.Count == 0)
		{
			return;
		}

		foreach(Renderer r in bodyParts)
		{
			r.material.color = col;
			// Both the colour and _TextureFade are set on each part's own material instance.
			r.material.SetFloat("_TextureFade", fade);
		}
	}

	/// <summary>
	/// A recursive depth-first walk that appends each descendant's Renderer, but not this object's
	/// own, and never clears the list.
	/// </summary>
	public void GetBodyParts(Transform currentObj)
	{
		int childCount = currentObj.childCount;
		for(int i = 0; i < childCount; i++)
		{
			Renderer r = currentObj.GetChild(i).GetComponent<Renderer>();
			if(r)
			{
				bodyParts.Add(r);
			}
			if(currentObj.GetChild(i).childCount != 0)
			{
				GetBodyParts(currentObj.GetChild(i));
			}
		}
	}
}
