/*
 * While spawning is on, creates ObjectToSpawn every RateOfSpawn seconds at a random point in a box
 * around this object. DoBehaviour toggles spawning on and off.
 */
using UnityEngine;

public class SpawnObjectsZone : MonoBehaviour {

	public float RateOfSpawn = 1;
	public bool spawining;
	public GameObject ObjectToSpawn;
	public Vector3 size;
	float nextSpawn;

	void Update(){
		if( (Time.time>nextSpawn) && spawining) {
			nextSpawn = Time.time + RateOfSpawn;
			Vector3 vect3RandomPos = new Vector3( Random.Range (-size.x, size.x), Random.Range (-size.y, size.y), Random.Range (-size.z, size.z));
			// Halving the point makes size the full width of the box. TransformPoint then applies
			// this object's position, rotation and scale.
			vect3RandomPos = transform.TransformPoint(vect3RandomPos * .5f);
			Instantiate(ObjectToSpawn, vect3RandomPos, transform.rotation);
		}
	}
	void DoBehaviour() {
		spawining = !spawining;
	}
	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position,size);
	}
}
