/*
 * Runs a black-screen scene change. It shows the black screen and waits two seconds, then moves
 * the hero to heroNewPoint if one is set, swaps the object sets and plays the attached sound. It
 * hides the screen after blackScreenTime.
 */
using UnityEngine;
using System.Collections;

public class Transition : MonoBehaviour {

	public GameObject[] toDisable;
	public GameObject[] toEnable;
	public Transform heroNewPoint;

	public float blackScreenTime;
	 
	/// <summary>
	/// Blocks a second transition while one is running; cleared when it ends.
	/// </summary>
	bool doing;

	// Use this for initialization
	void Start () {
	}

	void DoBehaviour () {
		Do ();
	}

	public void Do() {
		if (!doing)
			StartCoroutine(EDo());
	}

	IEnumerator EDo() {
		doing = true;
		GUIManager.instance.ShowBlackScreen();
		yield return new WaitForSeconds(2);
		if (heroNewPoint)
			Hero.instance.transform.position = heroNewPoint.transform.position;
		// Disabling runs before enabling, so an object listed in both arrays ends up active.
		DisableObjects();
		if (audio)
			audio.Play();
		EnableObjects();
		yield return new WaitForSeconds(blackScreenTime);
		GUIManager.instance.HideBlackScreen();
		doing = false;
	
	}

	void DisableObjects() {
		foreach (GameObject go in toDisable) {
			if (go != null)
				go.SetActive(false);
		}
	}

	void EnableObjects() {
		foreach (GameObject go in toEnable) {
			if (go != null)
				go.SetActive(true);
		}
	}
}
