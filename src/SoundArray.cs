/*
 * Holds enemy clips and plays a clip on a temporary object that is destroyed after the clip's
 * length; instance is set in Start.
 */
using UnityEngine;

public class SoundArray : MonoBehaviour
{

    public AudioClip[] enemiesSounds;
    public static SoundArray instance;

	void Start () 
    {
        instance = this;
	}
    public void PlaySoundInstance(AudioClip clip)
    {
        GameObject newGo = new GameObject(clip.name);
        newGo.AddComponent<AudioSource>();
        if (newGo.audio)
        {
            newGo.audio.clip = clip;
            newGo.audio.Play();
        }
        Destroy(newGo, clip.length);
    }
}
