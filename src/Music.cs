using UnityEngine;

public class Music : MonoBehaviour
{
	public AudioSource musicSource;
	float startVolume;

	public Music()
	{
		
	}

	// Use this for initialization
	void Start()
	{
		if (musicSource)
		{
			startVolume = musicSource.volume;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (musicSource)
		{
			// The setting scales the inspector volume. 0.8 with a start volume of 0.5 gives 0.4.
			// Lerp clamps the setting to 0..1.
			musicSource.volume = Mathf.Lerp(0, startVolume, AudioManager.instance.volumeMusic);
		}
	}
}
