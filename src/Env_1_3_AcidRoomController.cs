using UnityEngine;

public class Env_1_3_AcidRoomController : MonoBehaviour {

	public int valveReady;
	public GameObject acid;
	Vector3 acidStartPos;
	private float t;
	public float speed;

	// Use this for initialization
	void Start () {
		acidStartPos = acid.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		if (valveReady == 3) {
			// Squared deltaTime makes the lowering depend on frame rate.
			t += Time.deltaTime * speed * Time.deltaTime;
			// The acid drops 100 units once all three valves are ready.
			acid.transform.position = Vector3.Lerp (acidStartPos, acidStartPos - Vector3.up * 100.0f, t); 
		}
	}
}
