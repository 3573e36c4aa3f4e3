/*
 * Drifts a UI Text along dir, pulled down by accumulated gravity, and fades its alpha linearly
 * from 1 to 0 before destruction after time seconds.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {

	public float speed;
	public float time;
	public Vector3 pos;
	private float timer;
	public bool randomDirection;
	public float gravity;
	private Vector3 dir;
	private float grav;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, time);

		if (randomDirection) dir = Vector3.up + Vector3.right * Random.Range(-0.2f, 0.2f);
		else dir = Vector3.up;
	}
	
	// Update is called once per frame
	void Update () {
		Color color = GetComponent<UnityEngine.UI.Text>().color;
		timer += Time.deltaTime;
		color.a = (time - timer)/time;
		GetComponent<UnityEngine.UI.Text>().color = color;
		
		grav += Time.deltaTime * gravity;

		pos += dir * Time.deltaTime * speed - Vector3.up * grav;
		// pos is kept in world space, and the Text is placed at its screen point.
		if (Camera.main)
			transform.position = Camera.main.WorldToScreenPoint(pos);
	}
}
