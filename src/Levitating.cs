using UnityEngine;

public class Levitating : MonoBehaviour {

	Vector3 startPos;
	public float speed;
	public float offset;
	float t;
	// Use this for initialization
	void Start () 
	{
		startPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		t += Time.deltaTime * speed;
		Vector3 pos = Vector3.zero;
		// Bobs between 0 and offset above the start position. Speed scales how fast it cycles.
		pos.y = Mathf.PingPong( t, offset );
		transform.localPosition = startPos + pos;
	}
}
