using UnityEngine;

public class SoundSystem : MonoBehaviour
{

    
	void Start () 
    {

        
	}

    /// <summary>
    /// The source is created playing, and SoundMod then mutes it in Awake and rescales it by
    /// distance; the object is destroyed when the clip ends.
    /// </summary>
    public static void PlayOnce(AudioClip clip, Vector3 pos,float range)
    {

        GameObject newGo = new GameObject(clip.name);
        newGo.transform.position = pos;
        AudioSource newSource =  newGo.AddComponent<AudioSource>();
        newSource.clip = clip;
        newSource.Play();
        SoundMod newMod = newGo.AddComponent<SoundMod>();
        newMod.range = range;
        Destroy(newGo, clip.length);

    }

}
