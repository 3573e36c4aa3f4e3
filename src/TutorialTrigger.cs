/*
 * Shows goActivate while the hero is inside this trigger and hides it when the hero leaves. It is
 * also hidden at Start and when this component is disabled.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

	public GameObject goActivate;

	void Start () {
		goActivate.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(Hero.instance.transform == other.transform && goActivate)
			goActivate.SetActive(true);
	}

	void OnTriggerExit2D(Collider2D other) {
		if(Hero.instance.transform == other.transform && goActivate)
			goActivate.SetActive(false);
	}

	void OnDisable(){
		// Hides the target if this trigger is switched off while the hero is inside, so it does
		// not stay visible.
		if(goActivate)
		goActivate.SetActive(false);
	}
}
