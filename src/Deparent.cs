using UnityEngine;

public class Deparent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Detaches at start so it stops following its former parent's movement.
		transform.parent = null;
	}
}
