/*
 * A pickup that becomes the hero's interaction object while the hero is inside it. Break replaces
 * it with a Demon spawned 3 units above, passing on demonTime and infinite.
 */
using UnityEngine;

public class DemonSkate : MonoBehaviour {

	public GameObject demon;
	public float demonTime;
	public bool infinite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Break (){
		GameObject obj = Instantiate(demon, transform.position + Vector3.up * 3, Quaternion.identity) as GameObject;
		obj.GetComponent<Demon>().time = demonTime;
		obj.GetComponent<Demon>().infinite = infinite;
		Destroy(gameObject);
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			Hero.instance.interactionObject = gameObject;
		}
	}
	void OnTriggerExit2D (Collider2D col) {
		// The interaction object is cleared only if it is still this pickup, so a newer
		// interaction object is kept.
		if (col.transform == Hero.instance.transform && Hero.instance.interactionObject == gameObject) {
			Hero.instance.interactionObject = null;
		}
	}
}
