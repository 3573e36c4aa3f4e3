using UnityEngine;

public class TimeSwitching : MonoBehaviour {

	public float time;
	private float timer;
	public float offset;
	public GameObject GO;
	// Use this for initialization
	void Start () {
		// A positive offset shortens the first interval; e.g. time 2 and offset 0.5 flips after
		// 1.5 seconds.
		timer = offset;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Resetting to 0 drops the leftover time, so periods drift a little longer.
		if (timer >= time) {
			timer = 0;
			if (GO) {
				GO.SetActive(!GO.activeSelf);
			}
		}
	}
}
