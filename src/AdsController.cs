/*
 * Static helpers around Unity Ads. When Game.IsAdsEnabled() is false they do nothing and report no
 * ad showing. ShowAd shows the "defaultZone" placement and only logs its result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public static void ShowAd ()
    {
        if (!Game.IsAdsEnabled()) return;

            Advertisement.Show("defaultZone", new ShowOptions
            {
                resultCallback = result =>
                {
                    Debug.Log(result.ToString());
                }
            });
    }

    public static bool IsAdShowing()
    {
        if (!Game.IsAdsEnabled()) return false;

        return Advertisement.isShowing;
    }
}
