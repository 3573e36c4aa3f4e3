using UnityEngine;

public class Wagon : MonoBehaviour
{

    Vector3 startPos;
    public float speed;
    public float l;
	// Use this for initialization
	void Start () {
        startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Wagon moves from its start height up by l and back; speed 2 with l 4 takes 2 seconds
        // each way.
        transform.position = startPos + Vector3.up * Mathf.PingPong(Time.time * speed, l);
	}
}
