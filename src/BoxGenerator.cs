using UnityEngine;

public class BoxGenerator : MonoBehaviour {

	public GameObject box;
	
	public float spawnRate;
	private float nextSpawn;
	
	public float boxLife;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// nextSpawn starts at 0, so the first box spawns on the first frame.
		if(Time.time>nextSpawn){
			GameObject go = Instantiate(box,transform.position,Quaternion.identity) as GameObject;
			Destroy(go,boxLife);
			nextSpawn = Time.time+spawnRate;
		}
	}
}
