/*
 * Moves its object along a computed arc after Throw is called. Its x changes linearly, and its y
 * follows gravity plus a linear heightDif offset. The object is destroyed when the scaled time t
 * reaches 2.
 */
using UnityEngine;

public class Enemy_Throw : MonoBehaviour {

	private Vector3 initPos;
	private float initVel, initVelx;
	private float t;
	public float heightDif;
	public float timeOfFlight;
	public float targetHeight;
	public float targetDist;
	public bool thr;
	public float speed;

	private float GetPosXAt(float t){
		float b = initVelx * t;
		float c = 0f * (t * t);
		float temp = b + c;
		temp += initPos.x;
		return temp;
	}

	public void Throw () {
		targetDist = -targetDist / 2;
		initPos = transform.position;
		
		timeOfFlight = Mathf.Sqrt(targetHeight /(-Physics.gravity.y / 2));
		
		initVelx = (targetDist) / 2;
		
		// Upward speed is gravity times timeOfFlight; with gravity -9.81 and targetHeight 4.905,
		// timeOfFlight is 1 and initVel is 9.81, so the arc peaks at t = 1.
		initVel = -Physics.gravity.y * (timeOfFlight);
		
		thr = true;
		timeOfFlight = Mathf.Sqrt(targetHeight /(-Physics.gravity.y / 2));
	}
	
	// Update is called once per frame
	void Update () {
		if (thr) {
			
			t += Time.deltaTime * speed;
			t = Mathf.Clamp(t,0,2);
			Vector3 tempPos = Vector3.zero;
			tempPos.x = GetPosXAt(t);
			tempPos.y = GetPosYAt(t);
			transform.position = tempPos;
			// The clamp leaves t exactly at 2 at the end, so this equality check is reached.
			if (t == 2) {
				Destroy(gameObject);
			}
		}
	}
	
	float GetPosYAt(float t){
		float a = 0.5f * Physics.gravity.y;
		float b = a * (t * t);
		float c = initVel * t;
		float temp = b + c;
		temp += initPos.y;
		// Adds heightDif linearly, reaching heightDif at t = 2.
		temp += heightDif * (t / 2);
		return temp;
	}


	
}
