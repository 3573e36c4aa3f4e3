/*
 * At Start, shows the on or off icon to match the saved mute setting. Mute and UnMute swap the two
 * icons and pass the change to AudioManager.
 */
using UnityEngine;

public class MuteButton : MonoBehaviour
{
	public GameObject on;
	public GameObject off;

	public MuteButton()
	{
	}

	// Use this for initialization
	void Start()
	{
		Init();
	}

	public void Init()
	{
		if (Game.instance.progressData.settings.mute)
			Mute();
		else
			UnMute();
	}

	public void Mute()
	{
		on.SetActive(false);
		off.SetActive(true);
		AudioManager.instance.Mute();
	}

	public void UnMute()
	{
		on.SetActive(true);
		off.SetActive(false);
		AudioManager.instance.UnMute();
	}
}
