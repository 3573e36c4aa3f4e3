/*
 * Deals damage to the hero each time the hero's collider enters this trigger.
 */
using UnityEngine;

public class TouchDamage : MonoBehaviour {

	public int damage;
	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			Hero.instance.TakeDamage(damage);
		}
	}
}
