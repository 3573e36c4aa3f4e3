/*
 * Draws the current Time.time in a 100-pixel label centred horizontally, 50 pixels from the top.
 */
using UnityEngine;

public class TimeGUI : MonoBehaviour {

	void Start () {
	
	}

	void OnGUI(){
		GUI.Label(new Rect(Screen.width/2 - 50, 50, 100, 20), Time.time.ToString());
	}
}
