/*
 * Reveals groups of objects one group at a time, showing the next group only after every object in
 * the current group has been destroyed. Start hides all groups except the first. Each frame,
 * Update prunes destroyed entries from currentGOs through Check and, once the array is empty,
 * calls Spawn for the next index. After the index passes the group count, it sends the finishing
 * messages and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSpawnerByOne : MonoBehaviour {

	[System.Serializable]
	public class Item{
		public GameObject[] objs;
	}

	public Item[] objects;

	public bool autoGet;

	public GameObject[] currentGOs;
	int current;

	public GameObject sendTo;
	public bool sendDoBehaviour;

	// Use this for initialization
	void Start () {
		for (int i=0; i<objects.Length; i++) {
			for (int j=0; j<objects[i].objs.Length; j++) {
				if (i != 0) {
					objects[i].objs [j].SetActive (false);
				}
			}
		}
	}

	void Spawn(int i) {
		if (i >= objects.Length) {
			return;
		}
		// Group i also activates child i of this transform, so the child order must match the
		// objects array.
		transform.GetChild(i).gameObject.SetActive(true);
		for (int j=0; j<objects[i].objs.Length; j++) {
			objects[i].objs [j].SetActive(true);
		}
		currentGOs = objects [i].objs;
	}

	void Check() {
		List<GameObject> alive = new List<GameObject>();
		// Unity's != treats destroyed objects as null, so destroyed entries are dropped here.
		for (int i=0; i<currentGOs.Length; i++) {
			if (currentGOs [i] != null) {
				alive.Add(currentGOs[i]);
			}
		}
		currentGOs = alive.ToArray();
	}
	

	// Update is called once per frame
	void Update () {
		Check ();
		if (currentGOs.Length == 0 ) {
			// With 2 groups: Spawn(0) runs and current becomes 1, then Spawn(1) runs and current
			// becomes 2. Spawn(2) returns at once, current becomes 3, which is greater than 2, and
			// the messages fire.
			Spawn (current);
			current++;
			// current passes objects.Length once the last group is cleared; the messages are sent
			// once and the spawner stops.
			if (current > objects.Length) {
				// DoBehaviour always goes to this object. sendTo gets it only when sendDoBehaviour
				// is set, and gets SpawnFinished whenever it is assigned.
				transform.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
				if (sendTo && sendDoBehaviour)
				sendTo.SendMessage("DoBehaviour", SendMessageOptions.DontRequireReceiver);
				if (sendTo)
					sendTo.SendMessage("SpawnFinished", SendMessageOptions.DontRequireReceiver);
				enabled = false;
			}
		}
	}
}
