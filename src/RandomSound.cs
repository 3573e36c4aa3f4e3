/*
 * On start, plays one clip picked at random from sounds through the attached AudioSource, when
 * there is one.
 */
using UnityEngine;

public class RandomSound : MonoBehaviour {

	public AudioClip[] sounds;

	// Use this for initialization
	void Start () {
		if (!audio)
			return;
		audio.clip = sounds[Random.Range(0, sounds.Length)];
		audio.Play();
	}

}
