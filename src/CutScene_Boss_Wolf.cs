/*
 * When this object starts, the camera's look point moves to this object plus an offset and then
 * back to the hero. Hero movement is blocked for the whole sequence and hero following is turned
 * off.
 */
using UnityEngine;
using System.Collections;

public class CutScene_Boss_Wolf : MonoBehaviour {

	public float waitTime;
	public Vector3 offset;
	public float camSpeed = 5f;

	void Start () {
		StartCoroutine(CutScene());	
	}
	
	IEnumerator CutScene() {
		Hero.instance.rigidbody2D.velocity = Vector2.zero;
		Hero.instance.blockMovement = true;

		var cam = Camera.main.GetComponent<CameraController>();
		cam.DisableHeroFollowing();

		// Each loop stops once the look point is within 7 units. The remaining gap is left to
		// CameraController after following is turned back on.
		while (Vector2.Distance(cam.lookPoint, transform.position + offset) > 7) {
			cam.lookPoint = Vector3.MoveTowards (cam.lookPoint, transform.position + offset, Time.deltaTime * camSpeed);
			// Each step waits to the end of the frame, so camSpeed is in units per second.
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(waitTime);

		while (Vector2.Distance(cam.lookPoint, Hero.instance.transform.position) > 7) {
			cam.lookPoint = Vector3.MoveTowards (cam.lookPoint, Hero.instance.transform.position, Time.deltaTime * camSpeed);
			yield return new WaitForEndOfFrame();
		}

		cam.EnableHeroFollowing( );
		Hero.instance.blockMovement = false;
	}
}
