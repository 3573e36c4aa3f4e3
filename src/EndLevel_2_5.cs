/*
 * When the hero enters, activates the tear, freezes the hero and pans the camera to LookPoint. It
 * then plays any attached audio, drives the train right and fades in the black screen. The level
 * is marked ended once the screen is fully opaque.
 */
using UnityEngine;
using System.Collections;

public class EndLevel_2_5 : MonoBehaviour {

	public Tear tear;
	public GameObject train;
	public float trainSpeed;
	public Transform LookPoint;
	public Renderer blackScreen;
	void OnTriggerEnter2D (Collider2D col) {
	
		if (col.transform == Hero.instance.transform){
			StartCoroutine("Do");
		}

	}

	IEnumerator Do () {
		tear.ActivateTear();
		Vector3 pos = Camera.main.transform.position;
		Color screenColor = Color.black;
		// The black screen starts fully transparent before the fade.
		screenColor.a = 0;
		blackScreen.material.color = screenColor;
		pos.x = LookPoint.position.x;
		pos.y = LookPoint.position.y;
		Camera.main.GetComponent<CameraController>().enabled = false;
		Hero.instance.rigidbody2D.velocity = Vector2.zero;
		Hero.instance.blockMovement = true;
		// The camera pans at 30 units per second until it is within 1 unit of LookPoint.
		while (Vector3.Distance(Camera.main.transform.position, pos) > 1) {
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, pos, Time.deltaTime * 30);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		yield return new WaitForSeconds(1);
		if (audio){
			audio.Play();
		}	
		// The train runs until it is 1000 units past this trigger. Alpha rises by half the frame
		// time, so the screen is opaque after about 2 s and ended is then set on each later frame.
		while (train.transform.position.x < transform.position.x + 1000) {
			// Keeps closing the last unit of the camera pan, now at 10 units per second.
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, pos, Time.deltaTime * 10);
			screenColor.a += Time.deltaTime / 2;
			blackScreen.material.color = screenColor;
			if (screenColor.a > 1){
				GUIManager.instance.ended = true;
			}
			train.transform.Translate(Vector3.right * trainSpeed * Time.deltaTime, Space.World);
			yield return new WaitForEndOfFrame();
		}
	}
}
