using UnityEngine;

public class Env_1_3_ValveDoors : MonoBehaviour {

	public GameObject door;
	Vector3 startPos;
	public float l;

	// Use this for initialization
	void Start () {
		startPos = door.transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Valve position from 0 to 1 maps the door from its start down by l units.
		door.transform.position = Vector3.Lerp (startPos, startPos - Vector3.up * l, GetComponent<Valve>().position); 
	}
}
