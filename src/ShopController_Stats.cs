/*
 * Drives the stat upgrade page. Each Stat mirrors one entry of HeroStats.stats with a row of level
 * icons, a cost label and on and off buy buttons. Init runs on Start and on every enable, and
 * refreshes buttons, levels, icons and the hero's damage, health and crit text. AddLevel buys a
 * level when CheckCost allows it, then refreshes buttons and text, while the coin counter eases
 * toward HeroStats.totalCoins each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController_Stats : MonoBehaviour
{
    public Text coinsCounter;
    private float currentShowCoins;
    public Stat[] stats;
	
	public Text damageText;
	public Text hpText;
	public Text critText;
    void Awake()
    {
        instance = this;
    }
    void Start () 
    {

        Init();

	}
    void OnEnable()
    {
        Init();
    }
    void Init()
    {
		CheckButtons();

        // Snapping the shown coins here means the counter only animates changes made while the
        // page is open.
        currentShowCoins = HeroStats.instance.totalCoins;
        foreach (Stat s in stats)
        {
            s.GetLevel();
            s.GetIcons();
            s.SetIcons();
            
        }
		SetText();
    }
	
	void Update () 
    {
		SetText();

        // fixedDeltaTime is a fixed setting rather than the scaled frame time, so the counter
        // still moves while ShopController holds the time scale at 0. With 0.02, each frame closes
        // 4% of the gap; for example, 100 heading to 200 becomes 104.
        currentShowCoins = Mathf.Lerp(currentShowCoins, HeroStats.instance.totalCoins, Time.fixedDeltaTime * 2f);
        coinsCounter.text = ((int)currentShowCoins).ToString();

        if(Input.GetKeyDown(KeyCode.O))
        {
            // Adds a level to stats[0] without calling CheckCost.
            stats[0].AddLevel();
        }
	}
	
	/// <summary>
	/// Returns true if any stat is affordable, and updates each stat's cost label and its on or off
	/// button along the way.
	/// </summary>
	public bool CheckButtons()
	{
		bool canBuy = false;
		for (int i = 0; i < stats.Length; i++)
		{
			stats[i].textCost.text = string.Empty + stats[i].GetCost();
			if(stats[i].CheckCost())
			{
				canBuy = true;
				stats[i].onButton.SetActive(true);
				stats[i].offButton.SetActive(false);
			}
			else
			{
				stats[i].onButton.SetActive(false);
				stats[i].offButton.SetActive(true);
			}
		}
		if(canBuy == true)
		{
		Debug.Log("Can Upgrade In Shop");
		}
		else
		{
			Debug.Log("Cant Upgrade In Shop");
		}
		Debug.Log("Can Buy Something : " + canBuy);
		return canBuy;
	}
    public static ShopController_Stats instance;
	
	public void SetText()
	{
		// The crit percentage is looked up by the level of HeroStats.stats[2].
		critText.text = string.Empty + Hero.instance.criticalChanceLevels[HeroStats.instance.stats[2].level] + "%";
		damageText.text =  string.Empty + Hero.instance.strenght.x + "-" + Hero.instance.strenght.y;
		hpText.text =  string.Empty + Hero.instance.maxHealth;

	}
	
	public void AddLevel(int id)
	{
		Debug.Log("Add Level to " + id);
		if(stats[id].CheckCost())
		{
			stats[id].AddLevel();
			if(id == 0)
			{
				// Buying stat 0 also refills the hero's health to maxHealth.
				Hero.instance.health = Hero.instance.maxHealth;
			}
			Debug.Log ("Level Buyed");
			CheckButtons();
		}
        
		SetText();
	}
	[System.Serializable]
	public class Stat
	{

        public GameObject iconsGroup;
        public GameObject[] icons;

        public int id;
        public int level;

        public GameObject onButton;
        public GameObject offButton;
		public Text textCost;
        
        

        public void GetIcons()
        {
            icons = new GameObject[iconsGroup.transform.childCount];
            for (int i = 0; i < iconsGroup.transform.childCount; i++)
            {
                icons[i] = iconsGroup.transform.GetChild(i).gameObject;
            }
        }
        public void GetLevel()
        {
            if (HeroStats.instance)
            {
                level = HeroStats.instance.stats[id].level;
                SetIcons();
            }
        }
        public void SetIcons()
        {
            for (int i = 0; i < icons.Length; i++)
            {
                // Unlike the skills page, icons up to and including level are shown, so level 0
                // shows one icon and level 2 shows three.
                if(i <= level)
                {
                    icons[i].SetActive(true);
                }
                else
                {
                    icons[i].SetActive(false);
                }
            }
        }
        /// <summary>
        /// The local level and icons change first, then HeroStats applies the level up.
        /// </summary>
        public void AddLevel()
        {
            level ++;
            SetIcons();
            HeroStats.instance.stats[id].LvlUp();
        }

        public bool CheckCost()
        {
            // Reads the level from HeroStats, not the local copy, and stops at 5, so a stat at
            // level 5 is never affordable.
            if (HeroStats.instance.stats[id].coinsToLevelUp <= HeroStats.instance.totalCoins && HeroStats.instance.stats[id].level < 5)
            {
                return true;
            }
            return false;
        }
		
		public int GetCost()
		{
			return HeroStats.instance.stats[id].coinsToLevelUp;
		}
	}
}
