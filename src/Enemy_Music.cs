/*
 * Switches to battle music once the linked enemy has spotted the hero, keeping it at the
 * AudioManager music volume, and restarts the main music when this object is destroyed.
 */
using UnityEngine;

public class Enemy_Music : MonoBehaviour {

	public Enemy enemy;
	public AudioSource battleMusic;
	public AudioSource mainMusic;

	// Use this for initialization
	void Start () {
		if (!enemy) enemy = GetComponent<Enemy>();
		if (!enemy) enabled = false;

		if (!battleMusic) return;
		if (!mainMusic) mainMusic = GameObject.Find("main_audio").audio;
	}
	
	// Update is called once per frame
	void Update () {
		if (battleMusic) battleMusic.volume = AudioManager.instance.volumeMusic;
		if (enemy.heroSpotted && battleMusic) {
			if (!battleMusic.isPlaying)
				battleMusic.Play();
			
			if (mainMusic.isPlaying)
				mainMusic.Stop();
		}
	}

	void OnDestroy () {
		if (battleMusic) battleMusic.Stop();
		if (mainMusic) mainMusic.Play();
	}
}
