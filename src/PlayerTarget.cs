/*
 * Turns this object to face a target, or the hero when no target is set, but only toward angles
 * within limit of its starting rotation.
 */
using UnityEngine;

public class PlayerTarget : MonoBehaviour {

	public float speed;
	public GameObject target;
	public float waitTime;
	private float waitTimer;
	private Quaternion startRot;
	public float limit;

	// Use this for initialization
	void Start () {
		startRot = transform.rotation;
	}
	private Quaternion targetRot;

	// Update is called once per frame
	void Update () {
		Vector2 targetPos;
		if (target)
			targetPos = target.transform.position;
		else
			targetPos = Hero.instance.transform.position;
		Vector2 dif = targetPos - (Vector2)transform.position;

		waitTimer -= Time.deltaTime;
		float rotZ = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
		// While the object is within half a degree of its aim and the hero moves slower than 1,
		// the wait timer keeps resetting, so turning pauses for waitTime seconds afterwards.
		if (Vector2.Angle(transform.up, dif.normalized) < 0.5f) {
			if (Hero.instance.rigidbody2D.velocity.magnitude < 1)
				waitTimer = waitTime;
		}
		if (waitTimer <= 0) {
			// Subtracting 90 points the object's up axis at the target. Example: a target straight
			// above gives 90 from Atan2, so the result is a rotation of 0.
			targetRot = Quaternion.AngleAxis(rotZ - 90, Vector3.forward);
			// An aim more than limit degrees from the start rotation is ignored, and the object
			// holds its current rotation.
			if (Quaternion.Angle(targetRot, startRot) < limit) {
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * speed);
			}
		}
	}
}
