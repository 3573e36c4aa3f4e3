using UnityEngine;

public class Pulse_scaling : MonoBehaviour {

	public float speed;
	public float Power;
	private float timer;
	private Vector3 startScale;

	// Use this for initialization
	void Start () {
		startScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime * speed;
		// v goes from 0 to Power and back; e.g. Power 0.2 scales between 1x and 1.2x the start
		// scale.
		float v = Mathf.PingPong(timer, Power);

		transform.localScale = startScale * (v + 1);
	}
}
