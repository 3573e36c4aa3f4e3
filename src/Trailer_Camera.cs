using UnityEngine;

public class Trailer_Camera : MonoBehaviour
{
	public Trailer_Camera()
	{
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Only the position is copied, every frame. Rotation and camera settings are left alone.
		transform.position = Camera.main.transform.position;
	}
}
