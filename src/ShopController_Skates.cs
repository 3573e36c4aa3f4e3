/*
 * Shows the hero's skate count as a number and as a row of icons taken from skateIconsGroup's
 * children, refreshed from HeroStats in both Start and OnEnable.
 */
using UnityEngine;

using UnityEngine.UI;

public class ShopController_Skates : MonoBehaviour
{

    public GameObject skateIconsGroup;
    public GameObject[] skateIcons;
    public int skates;

    public Text text;

	void Start () 
    {

        Init();

	}
    public void GetSkateIcons()
    {
        skateIcons = new GameObject[skateIconsGroup.transform.childCount];
        for (int i = 0; i < skateIconsGroup.transform.childCount; i++)
        {
            skateIcons[i] = skateIconsGroup.transform.GetChild(i).gameObject;
        }
    }
    public void SetSkateIcons()
    {
        for (int i = 0; i < skateIcons.Length; i++)
        {
            // Only the first skates icons are shown: with 3 skates and 5 icons, icons 0 to 2 are
            // on and 3 and 4 are off.
            if (i < skates)
            {
                skateIcons[i].SetActive(true);
            }
            else
            {
                skateIcons[i].SetActive(false);
            }
        }
    }
	
    void Init()
    {
            skates = HeroStats.instance.skates;
            GetSkateIcons();
            SetSkateIcons();
    }
    void OnEnable()
    {
        Init();
    }
	void Update () 
    {
        // skates is only re-read by Init, so the text keeps the value from the last Start or
        // enable.
        text.text = skates.ToString();
	}
}
