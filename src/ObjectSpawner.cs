/*
 * Spawns copies of a prefab near this object on a repeating countdown. Start and each Spawn draw
 * the next delay from GetNextTime, and Update counts that delay down by frame time and spawns when
 * it reaches zero. Spawn can also be called directly, and with once set it disables the component
 * after spawning.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {

	public Vector2 random;
	public GameObject prefab;
	public float rate;
	private float timer;
	private GameObject instance;
	public Vector3 randomPlace;
	public bool once;
	public bool sameParent;

	// Use this for initialization
	void Start () {
		timer = GetNextTime();
	}

	float GetNextTime() {
		float result = 0;
		result = rate;
		// Example: rate 2 with random (-0.5, 0.5) gives a delay between 1.5 and 2.5 seconds.
		result += Random.Range(random.x, random.y);
		return result;
	}

	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0)
		    Spawn();
	}

	public void Spawn() {
		Vector3 position = transform.position;
		// Each axis is offset by up to randomPlace on either side, so a zero component keeps that
		// axis fixed.
		position.x += Random.Range(-randomPlace.x, randomPlace.x);
		position.y += Random.Range(-randomPlace.y, randomPlace.y);
		position.z += Random.Range(-randomPlace.z, randomPlace.z);
		instance = Instantiate(prefab, position, transform.rotation) as GameObject;
		timer = GetNextTime();

		if (sameParent) {
			instance.transform.parent = transform.parent;
			// After reparenting, a UI object has its scale reset to one.
			if (instance.GetComponent<RectTransform>())
				instance.GetComponent<RectTransform>().localScale = Vector3.one;
		}
		if (once)
			enabled = false;
	}


}
