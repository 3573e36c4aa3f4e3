/*
 * Plays the boss death sequence once, either when the hero enters this trigger or when Do is
 * called through the static instance. The camera is taken from CameraController and moved to the
 * boss. The rails are removed and the boss drops to a fixed height with the camera locked onto it.
 * The boss is then destroyed with soul and death effects, and the camera pans back to the hero.
 * After a 3-second hold, control returns and GUIManager is marked as ended.
 */
using UnityEngine;
using System.Collections;

public class CutScene_1_5_2 : MonoBehaviour {

	public Transform[] points;
	bool started;
	bool doTrick;
	public GameObject rails;
	public GameObject railsEffect;
	public GameObject bossDieEffect;
	public GameObject soulsEffect;
	/// <summary>
	/// Set in Start, so instance is null until this object's Start has run.
	/// </summary>
	public static CutScene_1_5_2 instance;
	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void Do(){
		StartCoroutine("Do1");
	}

	IEnumerator Do1(){
		yield return new WaitForSeconds(0.02f);
		Vector3 camPosStart = Camera.main.transform.position;
		Vector3 camfinalPos = Camera.main.transform.position;
		Vector3 bossFallPos = Boss_1_5.instance.transform.position;
		// The boss always falls to this fixed y, whatever its starting height.
		bossFallPos.y = -420.6f;
		Hero.instance.GetComponent<Animator>().SetBool("accelerate", false);

		Hero.instance.GetComponent<Animator>().SetBool("accelerate", false);
	
		camfinalPos.x = Boss_1_5.instance.transform.position.x; 
		camfinalPos.y = Boss_1_5.instance.transform.position.y; 
		Camera.main.GetComponent<CameraController>().enabled = false;
		yield return new WaitForSeconds(0.02f);
		Hero.instance.onSkate = true;
		Hero.instance.rigidbody2D.velocity = Vector2.zero;
		yield return new WaitForSeconds(0.01f);
		Hero.instance.cutScene = true;
		Hero.instance.GetComponent<Animator>().SetBool("Damage", false);
		
		Hero.instance.GetComponent<Animator>().SetBool("accelerate", false);
		Hero.instance.GetComponent<Animator>().SetBool("Landed", false);
		yield return new WaitForSeconds(1);

		// The camera pans to the boss at 40 units per second and stops within 0.1 units.
		while (Vector3.Distance(Camera.main.transform.position, camfinalPos) > 0.1f){
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, camfinalPos, Time.deltaTime * 40);
			yield return new WaitForSeconds(Time.deltaTime / 10);
		}
		Destroy(rails.gameObject);
		// The boss moves at 100 units per second, and each step sets the camera's x and y to the
		// boss's position so the camera follows it exactly.
		while (Vector3.Distance(Boss_1_5.instance.transform.position, bossFallPos) > 0.1f){
			Boss_1_5.instance.transform.position = Vector3.MoveTowards(Boss_1_5.instance.transform.position, bossFallPos, Time.deltaTime * 100);
			Vector3 pos = Camera.main.transform.position;
			pos.x = Boss_1_5.instance.transform.position.x;
			pos.y = Boss_1_5.instance.transform.position.y;
			Camera.main.transform.position = pos;
			yield return new WaitForSeconds(Time.deltaTime / 10);
		}
		// Destroy takes effect at the end of the frame, so the boss transform can still be read
		// for the effect positions below.
		Destroy(Boss_1_5.instance.gameObject);
		Instantiate(soulsEffect, Boss_1_5.instance.transform.position, Quaternion.identity);
		Instantiate(bossDieEffect, Boss_1_5.instance.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(1);
		camfinalPos.x = Hero.instance.transform.position.x;
		camfinalPos.y = Hero.instance.transform.position.y;
		// The camera returns at 80 units per second, twice its outward speed.
		while (Vector3.Distance(Camera.main.transform.position, camfinalPos) > 0.1f){
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, camfinalPos, Time.deltaTime * 80);
			yield return new WaitForSeconds(Time.deltaTime / 10);
		}
		yield return new WaitForSeconds(3);
		Camera.main.GetComponent<CameraController>().enabled = true;
		Hero.instance.cutScene = false;
		Hero.instance.rigidbody2D.isKinematic = false;
		GUIManager.instance.ended = true;

	}
	void OnTriggerEnter2D (Collider2D col) {
		
		// The started flag keeps repeat entries from starting a second sequence.
		if (col.transform == Hero.instance.transform && !started){
			started = true;
			Do();

		}
		
	}
}
