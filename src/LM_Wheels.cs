using UnityEngine;

public class LM_Wheels : MonoBehaviour {

	public float rotationSpeed;
	float velX, velY;
	Vector3 lastPoint;
	// Use this for initialization
	void Start () 
	{
		lastPoint = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This is the distance moved since last frame, not a speed. Because it is not scaled by
		// deltaTime, spin depends on frame rate.
		velX = lastPoint.x - transform.position.x;
		velY = lastPoint.y - transform.position.y;
		transform.Rotate( Vector3.forward * ( velX + velY ) * rotationSpeed );
		lastPoint = transform.position;
	}
}
