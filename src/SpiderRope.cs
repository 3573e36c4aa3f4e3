/*
 * Each frame, in the editor too, copies node positions into the line renderer's points.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SpiderRope : MonoBehaviour
{
	public LineRenderer line_rend;
	public Transform[]	nodes;

	void Update () 
	{
		for (int a = 0; a < nodes.Length; a++)
		{
			line_rend.SetPosition(a, nodes[a].position);
		}
	}
}
