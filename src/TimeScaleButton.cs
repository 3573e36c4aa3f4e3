/*
 * Runs slow motion at a time scale of 0.2 for slomoTime seconds of real time. The SlowMo button or
 * holding Q starts it, and holding Q restarts the countdown on every GUI call.
 */
using UnityEngine;

public class TimeScaleButton : MonoBehaviour {

	public float slomoTime;
	public bool slowmo;
	private float timer;

	void Start () {
	
	}

	void Update () {

		if (slowmo)
			Time.timeScale = 0.2f;
		else
			Time.timeScale = 1.0f;

		if(slowmo)
			timer -= Time.deltaTime / Time.timeScale;

		if(timer <= 0)
			slowmo = false;
	}

	void OnGUI(){
		if(GUI.Button(new Rect(Screen.width - 100, 0, 100, 100), "SlowMo") || Input.GetKey(KeyCode.Q))
			StartSlowMo();
	}

	void StartSlowMo(){
		timer = slomoTime;
		slowmo = true;
	}
}
