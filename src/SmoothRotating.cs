/*
 * Swings this object back and forth around the Z axis, relative to its starting world angles.
 */
using UnityEngine;

public class SmoothRotating : MonoBehaviour {

	public float speed;
	public float power;
	private float t;
	private float smoothAngle;
	
	private Vector3 startAngles;
	public bool smooth;
	// Use this for initialization
	void Start () {
		startAngles = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime * speed;
		// PingPong over 0 to 2*power, minus power, gives -power to power; for example, power 10
		// sweeps from -10 to 10 degrees. With smooth set, the angle eases toward that value and
		// trails behind it.
		float v = Mathf.PingPong(t, power * 2);
		v -= power;
		Vector3 ang;
		if (smooth) {
			smoothAngle = Mathf.Lerp(smoothAngle, v, Time.deltaTime);
			ang = Vector3.forward * smoothAngle;
		}
		else 
			ang = Vector3.forward * v;
		transform.eulerAngles = startAngles + ang;
	}
}
