/*
 * Gathers the children that carry a hinge joint as chain links at start. Every frame after Rails
 * runs its update, it rebuilds the edge collider from their local positions, so the collision line
 * follows the swinging chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chain : Rails {
	GameObject  closestNode;
	public List<GameObject> nodes = new List<GameObject>();
	protected override void Start()
	{
		base.Start();
		nodes.Clear();
		for(int i = 0; i < transform.childCount;i ++)
		{
			if(transform.GetChild(i).GetComponent<HingeJoint2D>())
			{
				nodes.Add(transform.GetChild(i).gameObject);
			}
		}
	}
	protected override void Update()
	{
		base.Update();

		EdgeCollider2D col = GetComponent<EdgeCollider2D>();
		Vector2[] points = new Vector2[nodes.Count];
		for(int i = 0 ; i < nodes.Count ; i ++)
		{
			if(nodes[i] != null)
			{
				points[i] = nodes[i].transform.localPosition;
			}
		}
		col.points = points;
	}

}
