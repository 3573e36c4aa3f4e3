/*
 * Draws a two-point line with start and end effects, and destroys itself after time seconds when
 * time is positive.
 */
using UnityEngine;

public class Effect_Line : MonoBehaviour {
	public float time;
	public LineRenderer renderer;
	public GameObject startEffect;
	public GameObject endEffect;
	// Use this for initialization
	void Start () {
		renderer = GetComponent<LineRenderer>();
		if(time > 0)
		{
			Destroy(gameObject, time);
		}
	}

	public void SetPositions(Vector3 start, Vector3 end)
	{	
		// SetPositions can be called before Start has run, so the renderer is fetched here if
		// needed.
		if(!renderer)
		{
			renderer = GetComponent<LineRenderer>();
		}
		renderer.SetPosition(0, start);
		renderer.SetPosition(1, end);

		SpawnEffects(start, end);
	}

	void SpawnEffects(Vector3 start, Vector3 end)
	{
		Instantiate(startEffect, start, Quaternion.identity);
		Instantiate(endEffect, end, Quaternion.identity);
		// Detaching lets any child objects outlive the line.
		transform.DetachChildren();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
