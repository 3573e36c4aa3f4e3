/*
 * Applies the same swing as SmoothRotating, but to local Euler angles, so the swing follows the
 * parent's rotation.
 */
using UnityEngine;

public class SmoothRotating2 : MonoBehaviour {

	public float speed;
	public float power;
	private float t;
	private float smoothAngle;
	
	private Vector3 startAngles;
	public bool smooth;

	// Use this for initialization
	void Start () {
		startAngles = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime * speed;
		// Example: power 15 sweeps from -15 to 15 degrees. With smooth set, smoothAngle is lerped
		// toward this value by Time.deltaTime each frame, so it lags behind.
		float v = Mathf.PingPong(t, power * 2);
		v -= power;
		Vector3 ang;
		if (smooth) {
			smoothAngle = Mathf.Lerp(smoothAngle, v, Time.deltaTime);
			ang = Vector3.forward * smoothAngle;
		}
		else 
			ang = Vector3.forward * v;
		transform.localEulerAngles = startAngles + ang;
	}
}
