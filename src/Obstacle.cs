/*
 * When the object is selected, draws a vertical editor line reaching lenght plus offset above and
 * below it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public float lenght;
	public float offset;

	public Obstacle()
	{
		
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawLine(transform.position + Vector3.up * (lenght + offset), 
			transform.position - Vector3.up * (lenght + offset));
	}
}
