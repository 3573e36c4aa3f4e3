/*
 * Forwards DoBehaviour to every assigned object in the list, activating any inactive object before
 * the message is sent.
 */
using UnityEngine;

public class Objects_Array : MonoBehaviour {

	public GameObject[] objects;

	public void DoBehaviour () {
		foreach (GameObject go in objects) {
			if (go) {
				if (!go.activeSelf) {
					go.SetActive(true);
				}
				go.transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
