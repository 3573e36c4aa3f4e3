using UnityEngine;

public class Eagle_Levitating : MonoBehaviour {
	private Vector3 startPos;
	public float speed;
	public float offset;
	public Eagle eagle;
	private float t;
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime * speed;

		Vector3 levitate = Vector3.zero;
		// Bobs ±offset around the start local position, with a period of 2π/speed seconds.
		levitate.y = Mathf.Cos(t) * offset;

		transform.localPosition = startPos + levitate;
	}
}
