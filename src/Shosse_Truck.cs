/*
 * Drives this object right at speed units per second. It breaks every Shosse_Block that a
 * rightward ray from position plus rayOffset crosses within rayDist, and it calls Lose when the
 * Hero enters its trigger.
 */
using UnityEngine;

public class Shosse_Truck : MonoBehaviour {

	public float speed;
	public float rayDist;
	public Vector3 rayOffset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Move ();
		CheckBlocks ();
	}

	void CheckBlocks () {
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position + rayOffset, Vector2.right, rayDist);
		foreach (RaycastHit2D hit in hits) {
			if (hit.transform.GetComponent<Shosse_Block> ()) {
				hit.transform.GetComponent<Shosse_Block> ().Break ();
			}
		}
	}

	public void Move () {
		transform.Translate (Vector3.right * speed * Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			Game.instance.Lose ();
		}
	}
}
