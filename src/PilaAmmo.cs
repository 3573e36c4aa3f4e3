/*
 * Acts as an ammo pickup: when the hero's collider enters this trigger, it adds ammoCount to the
 * hero, spawns the optional effect here and destroys itself.
 */
using UnityEngine;

public class PilaAmmo : MonoBehaviour {

	public int ammoCount;
	public GameObject effect;

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (Hero.instance.transform == other.transform) {
			Hero.instance.AddPilaAmmo(ammoCount);
			if (effect)
				Instantiate(effect, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
