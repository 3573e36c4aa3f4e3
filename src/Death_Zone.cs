/*
 * A hero entering plays any attached audio and calls Lose. A Demon entering is moved back above
 * the hero.
 */
using UnityEngine;

public class Death_Zone : MonoBehaviour {

	void Start () {
		
	}
	void OnTriggerEnter2D (Collider2D col) {
		if (col.transform == Hero.instance.transform) {
			if (audio){
				audio.Play();
			}
			Game.instance.Lose ();
		}
		if (col.GetComponent<Demon>()){
			col.GetComponent<Demon>().TeleportToHero();
		}
	}
}
