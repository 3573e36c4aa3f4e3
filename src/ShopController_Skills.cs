/*
 * Refreshes each skill's level icons from HeroStats when the shop panel starts or is enabled. For
 * every Skill, Init caches the icons, reads the level and redraws. GetIcons must run first because
 * GetLevel already redraws with the icon array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController_Skills : MonoBehaviour
{

	public Skill[] skills;
	
	
	void Start () 
    {

        Init();

	}
	
    void Init()
    {
        foreach (Skill s in skills)
        {
            s.GetIcons();
            s.GetLevel();
            s.SetIcons();
        }
    }

    void OnEnable()
    {
        Init();
    }
	void Update () 
    {
	
	}
	/// <summary>
	/// Ties an index into HeroStats.abillities to its row of level icons and a lock icon.
	/// </summary>
	[System.Serializable]
	public class Skill
	{

        public GameObject iconsGroup;
        public GameObject[] icons;
        
        public int id;
        public int level;
        public GameObject lockIcon;
        
        
        public void GetIcons()
        {
            icons = new GameObject[iconsGroup.transform.childCount];
            for(int i = 0; i < iconsGroup.transform.childCount; i++)
            {
                icons[i] = iconsGroup.transform.GetChild(i).gameObject;
            }
        }
        public void GetLevel()
        {   
            // Without a HeroStats instance, the serialized level is kept.
            if(HeroStats.instance)
            {
                level = HeroStats.instance.abillities[id].level;
                SetIcons();
            }
        }
        public void SetIcons()
        {
            lockIcon.SetActive(false);
            for (int i = 0; i < icons.Length; i++)
            {
                // Icons below level are shown, so level 2 with 4 icons shows icons 0 and 1. The
                // lock appears only when icon 0 is off, which happens at level 0 or below.
                if (i < level)
                {
                    icons[i].SetActive(true);
                }
                else
                {
                    if(i == 0)
                    {
                    lockIcon.SetActive(true);
                    }
                    icons[i].SetActive(false);
                }
            }
        }

        public bool CheckCost()
        {
            // The skill's next level costs the skates its ability needs to leave this level.
            if (HeroStats.instance.abillities[id].levelUpSkate[level] <= HeroStats.instance.skates)
            {
                return true;
            }
            return false;
        }
	}
}
