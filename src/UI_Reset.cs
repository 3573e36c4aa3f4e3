/*
 * On Start, hides the vertical control through GUIManager and resets GUI_Zone_Helper.
 */
using UnityEngine;

public class UI_Reset : MonoBehaviour {

	void Start () {
		GUIManager.instance.HideVerticalControl();
		GUI_Zone_Helper.instance.Reset();
	}

	void Update () {
	
	}
}
