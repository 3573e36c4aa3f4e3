/*
 * Runs two scripted sequences that are triggered once by the hero. Do1 starts when the hero first
 * enters this trigger. It slides the wagon back into place while the camera pans right, then pans
 * the camera back and makes this object the hero's interaction object. Do2 is started through
 * DoTrick. It drives the hero along the points array with set animator states. Both sequences take
 * the camera and the hero out of normal control with cutScene and give control back at the end.
 */
using UnityEngine;
using System.Collections;

public class CutScene_1_5_1 : MonoBehaviour {

	public Transform[] points;
	bool started;
	public GameObject wagon;
	Vector3 wagonStartPos;
	bool doTrick;
	public float startWagonOffset;
	void Start () {
		if (wagon){
			wagonStartPos = wagon.transform.position;
		}

	}
	
	/// <summary>
	/// Short waits between steps spread the hero changes over frames before cutScene is set.
	/// </summary>
	IEnumerator Do1(){
		Vector3 camPosStart = Camera.main.transform.position;
		Vector3 camfinalPos = Camera.main.transform.position + Vector3.right * 30;

		Camera.main.GetComponent<CameraController>().enabled = false;
		yield return new WaitForSeconds(0.02f);
		// ChangeState is called only when the hero is not already on a skate.
		if (!Hero.instance.onSkate){
			Hero.instance.ChangeState();
		}
		Hero.instance.rigidbody2D.velocity = Vector2.zero;
		yield return new WaitForSeconds(0.01f);
		Hero.instance.cutScene = true;
		Hero.instance.GetComponent<Animator>().SetBool("accelerate", false);

		Hero.instance.GetComponent<Animator>().SetBool("Landed", false);

		// The wagon jumps startWagonOffset units left of its start and is then pulled back. For
		// example, with an offset of 20 it moves at 8 units per second and stops within 1 unit
		// after about 2.4 s. Over that time the camera, moving at 20 units per second, covers its
		// 30-unit pan in 1.5 s.
		Vector3 finalwagonPos = wagonStartPos;
		finalwagonPos.x = finalwagonPos.x - startWagonOffset;

		// The Wagon script is disabled so it does not move the wagon while this loop places it.
		if (wagon.GetComponent<Wagon>()){
			wagon.GetComponent<Wagon>().enabled = false;
		}
		wagon.transform.position = finalwagonPos;
		while (Vector3.Distance(wagonStartPos, wagon.transform.position) > 1){
			wagon.transform.position = Vector3.MoveTowards(wagon.transform.position, wagonStartPos, Time.deltaTime * 8);
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, camfinalPos, Time.deltaTime * 20);
			// The wait is shorter than a frame, so each step resumes on a following frame.
			yield return new WaitForSeconds(Time.deltaTime / 10);
		}

		if (wagon.GetComponent<Wagon>()){
			wagon.GetComponent<Wagon>().enabled = true;
		}
		yield return new WaitForSeconds(1);
		
		while (Vector3.Distance(Camera.main.transform.position, camPosStart) > 0.1f){
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, camPosStart, Time.deltaTime * 40);
			yield return new WaitForSeconds(Time.deltaTime / 10);
		}
		Hero.instance.cutScene = false;
		Camera.main.GetComponent<CameraController>().enabled = true;
		// Making this object the interaction object lets the hero trigger the next part of the
		// sequence.
		Hero.instance.interactionObject = gameObject;

	}
	/// <summary>
	/// Needs at least five points. The hero is made kinematic so that only these position steps
	/// move it.
	/// </summary>
	IEnumerator Do2(){
		Hero.instance.interactionObject = null;
		Hero.instance.cutScene = true;
		Hero.instance.rigidbody2D.isKinematic = true;
		Transform tr = Hero.instance.transform;
		tr.position = points[0].position;
		// Flipping localScale.x turns the hero to face the other way. It is flipped back after the
		// pause.
		Vector3 scale = tr.localScale;
		scale.x = -scale.x;
		tr.localScale = scale;
		Hero.instance.anim.SetInteger("state", 1);
		while (Vector3.Distance(tr.position, points[1].position) > 1) {

			// The first leg uses half of maxSpeed, the return uses full speed, and the last three
			// legs use double speed.
			tr.position = Vector3.MoveTowards(tr.position, points[1].position, Hero.instance.maxSpeed * Time.deltaTime / 2);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		Hero.instance.anim.SetInteger("state", 0);
		yield return new WaitForSeconds(0.5f);
		scale.x = -scale.x;
		tr.localScale = scale;
		Hero.instance.anim.SetInteger("state", 1);
		while (Vector3.Distance(tr.position, points[0].position) > 1) {
			
			tr.position = Vector3.MoveTowards(tr.position, points[0].position, Hero.instance.maxSpeed * Time.deltaTime);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		Hero.instance.anim.SetInteger("state", 3);
		while (Vector3.Distance(tr.position, points[2].position) > 1) {
			
			tr.position = Vector3.MoveTowards(tr.position, points[2].position, Hero.instance.maxSpeed * Time.deltaTime * 2);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		Hero.instance.anim.SetInteger("state", 12);
		while (Vector3.Distance(tr.position, points[3].position) > 1) {
			
			tr.position = Vector3.MoveTowards(tr.position, points[3].position, Hero.instance.maxSpeed * Time.deltaTime * 2);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		while (Vector3.Distance(tr.position, points[4].position) > 1) {
			
			tr.position = Vector3.MoveTowards(tr.position, points[4].position, Hero.instance.maxSpeed * Time.deltaTime * 2);
			yield return new WaitForSeconds(Time.deltaTime/10);
		}
		Hero.instance.anim.SetInteger("state", 5);
		// Control goes back only after the hero is within 1 unit of points[4].
		Hero.instance.cutScene = false;
		Hero.instance.rigidbody2D.isKinematic = false;

	}
	void DoTrick(){
		StartCoroutine("Do2");
	}

	void OnTriggerEnter2D (Collider2D col) {
	
		// The started flag lets only the first hero entry start the sequence.
		if (col.transform == Hero.instance.transform && !started){
			started = true;
			StartCoroutine("Do1");
		}

	}
}
