using UnityEngine;
using System;

/// <summary>
/// Tilts toward the side the hero stands on, up to rotateParams.limit degrees.
/// </summary>
public class RotatingPlatform : MonoBehaviour {
	[System.Serializable]
	public class RotateParams {
		public float limit = 20;
		public float speed = 5;
	}
	private Vector3 startAngles;
	public RotateParams rotateParams;
	public float rot;
	float smoothRot;

	private float angle;

	// Use this for initialization
	void Start () {
		startAngles = transform.eulerAngles;
	}
	// Update is called once per frame
	void LateUpdate () {
		// Applies the angle found on the previous frame; angle is updated after this.
		Vector3 angles = startAngles;
		angles.z = angle;

		// smoothRot eases toward rot, so the tilt follows the hero smoothly.
		smoothRot = Mathf.Lerp (smoothRot, rot, Time.deltaTime * rotateParams.speed);
		angle = startAngles.z + smoothRot;
		
		transform.eulerAngles = angles;
	}

	void Rotate() {
		// Hero 3 units to the right gives rot -3, up to the limit.
		float offset = transform.position.x - Hero.instance.transform.position.x;
		offset = Mathf.Clamp(offset, -rotateParams.limit, rotateParams.limit);
		rot = offset;
	}

	void OnCollisionStay2D(Collision2D col) {
		// Rotate runs once per contact point, with the same result each time.
		foreach(ContactPoint2D contact in col.contacts) {
			if (col.transform == Hero.instance.transform) {
				Rotate();
			}
		}
	}
}
