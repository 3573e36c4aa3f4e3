using UnityEngine;
using UnityEngine.Advertisements;

public class AdsInitiator : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
        if (!Game.IsAdsEnabled()) return;

        // Initialize is called only on platforms the ad service supports; elsewhere it just logs.
        if (Advertisement.isSupported)
			Advertisement.Initialize("YOUR_ADS_GAME_ID",false);
		else
			Debug.Log("Ads : Platform not supported");
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
