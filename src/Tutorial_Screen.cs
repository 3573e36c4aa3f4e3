/*
 * Holds the game while a tutorial screen is up: time is frozen, pausing is blocked and the hero's
 * horizontal input is zeroed. Escape deactivates the object, and OnDisable then calls UnPause to
 * restore normal time, allow pausing and hide the joystick icon.
 */
using UnityEngine;

public class Tutorial_Screen : MonoBehaviour {

	public GameObject joystickIcon;

	void Start () {
		Time.timeScale = 0;
		Game.instance.CantPause();
		Hero.instance.inputH = 0;
	}

	public void UnPause(){
		Game.instance.CanPause();
		Time.timeScale = 1;
		joystickIcon.SetActive(false);
	}

	void OnDisable(){
		UnPause();
	}

	/// <summary>
	/// GetKeyDown still works with a time scale of 0, so Escape can close the screen.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
			gameObject.SetActive(false);
	}
}
