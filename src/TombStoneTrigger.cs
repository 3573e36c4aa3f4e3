/*
 * Sends OnSpotHero to every target enemy; targets without that handler are skipped silently.
 */
using UnityEngine;

public class TombStoneTrigger : MonoBehaviour
{

	public Enemy[] targets;

	public void DoBehaviour()
	{
		OnInitTrigger();
	}

	public void OnInitTrigger()
	{
		for (int a = 0; a < targets.Length; a++)
		{
			targets[a].SendMessage("OnSpotHero", SendMessageOptions.DontRequireReceiver);
		}
	}
}
