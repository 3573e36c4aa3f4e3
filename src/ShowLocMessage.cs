/*
 * Keeps a message hidden until DoBehaviour, which shows it, moves it under the HUD's parent at
 * local zero and calls Do on its LocationGUIMessage.
 */
using UnityEngine;

public class ShowLocMessage : MonoBehaviour {

	public GameObject message;

	// Use this for initialization
	void Start () {
		message.SetActive(false);
	}

	void DoBehaviour () {
		message.SetActive(true);
		message.transform.parent = GUIManager.instance.HUD.transform.parent;
		message.transform.localPosition = Vector3.zero;
		message.GetComponent<LocationGUIMessage>().Do();
	}
}
