/*
 * Fades this object's looping AudioSource up to its starting volume while the hero is inside the
 * 2D trigger. After the hero leaves, it fades down to silence and disables the source once silent.
 */
using UnityEngine;

public class EnviromentZoneAmbient : MonoBehaviour {

	public float fadeSpeed;

	private bool playerIn;
	private float startVolume;

	// Use this for initialization
	void Start () {

		startVolume = audio.volume;
		audio.volume = 0;
		audio.loop=true;
	}
	
	// Update is called once per frame
	void Update () {

		// MoveTowards changes the volume by fadeSpeed per second; for example, fadeSpeed 0.5 takes
		// a full source from 0 to 1 in two seconds.
		if (playerIn && audio.volume != startVolume) {
			audio.volume = Mathf.MoveTowards(audio.volume, startVolume, Time.deltaTime * fadeSpeed);
		}

		if (!playerIn && audio.volume != 0) {
			audio.volume = Mathf.MoveTowards(audio.volume, 0, Time.deltaTime * fadeSpeed);
			if (audio.volume == 0) {
				audio.enabled = false;
			}
		}
	}

	void OnTriggerEnter2D( Collider2D col){
		if (Hero.instance.transform == col.transform) {
			playerIn = true;
			audio.enabled = true;
			Debug.Log ("Player Enter");
			audio.Play();
		}
	}

	
	void OnTriggerExit2D( Collider2D col){
		if (Hero.instance.transform == col.transform) {
			playerIn = false;
			Debug.Log ("Player Exit");
		}
	}
}
