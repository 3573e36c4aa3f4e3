/*
 * Groups plates so that a trick on one plate breaks them all. With autoGet set, Start appends
 * every direct child that has a Plate to the list, after any entries already present. BreakAll
 * breaks each plate with the trick effect and sends DoBehaviour to each object in ObjsActivate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlateArray : MonoBehaviour {

	public bool autoGet;
	public List<Plate> plates = new List<Plate>();

	public GameObject[] ObjsActivate;
	// Use this for initialization
	void Start () {
		if (autoGet) {
			GetPlates();
		}
	}

	void GetPlates() {
		for (int i=0; i<transform.childCount; i++) {
			if (transform.GetChild(i).GetComponent<Plate>()) {
				plates.Add(transform.GetChild(i).GetComponent<Plate>());
			}
		}
	}

	public void BreakAll() {
		foreach (Plate plate in plates) {
			plate.Break(15, true);
		}
		if (ObjsActivate.Length > 0) {
			foreach (GameObject GO in ObjsActivate) {
				GO.transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
