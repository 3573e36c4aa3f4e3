/*
 * A fire patch that destroys itself after time seconds and, when asked, returns every collider in
 * mask within radius of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Combo_FireDrive_Fire : MonoBehaviour {
public float time;
public float radius;
public LayerMask mask;

	void Start ()
	{
		Destroy(gameObject,time);
	}

	public  List<Collider2D> GetDamagingObjs ()
	{
		Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position,radius,(int) mask);
		List<Collider2D> objects = new List<Collider2D>();
		foreach(Collider2D hit in hits)
		{
			objects.Add(hit);
		}
		return objects;
	}
}
