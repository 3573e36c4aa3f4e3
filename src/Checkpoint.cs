/*
 * Reports the hero entering or leaving the trigger to the GUI and registers this checkpoint with
 * Game on entry; the sound plays only on the first save.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	public bool saved;
	public int stage;// for do cp numeration
	float timer;
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.transform == Hero.instance.transform)
		{
			GUIManager.instance.HeroOutZone();
		}
	}
	void  OnTriggerEnter2D(Collider2D col)
	{
		if(col.transform == Hero.instance.transform)
		{
			if(audio && !saved)
			{
				audio.Play();
			}
			GUIManager.instance.HeroInZone();
			saved = true;
			Game.instance.SetPoint(this);
		}
	}
}
