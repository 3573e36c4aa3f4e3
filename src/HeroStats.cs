/*
 * Holds the hero's progression numbers as a singleton set in Awake: ability levels unlocked by
 * collected skates, stat levels bought with coins, energy and the coin total. Loaddata copies one
 * progress slot from Game.instance.progressData into these fields and refreshes the hero.
 * SetProgressData writes stat levels, coins and skates back, but only once the game has started.
 * AddCoins is the pickup entry point: it either adds a coin plus energy, or adds a skate and
 * re-checks ability unlocks. Every save access picks its slot through
 * Game.instance.GetProgressID().
 */
using UnityEngine;
[RequireComponent(typeof(Hero))]
public class HeroStats : MonoBehaviour {

    /// <summary>
    /// An ability whose level rises as the skate count passes thresholds; levelUpSkate[n] is the
    /// skate count needed to leave level n.
    /// </summary>
    [System.Serializable]
    public class Abillity
    {
        public string name;
        public int level;
        public int[] levelUpSkate;
        /// <summary>
        /// Index into the slot's skillLevels, used both when saving in CheckLevel and when loading
        /// in Loaddata.
        /// </summary>
        public int id;

        /// <summary>
        /// Raises level repeatedly while skates meet the current threshold, saving each new level.
        /// The first step from level 0 shows the unlock screen; later steps show the level-up
        /// screen. Example: with thresholds {0,3,6,10}, 4 skates and level 0, the level goes to 1,
        /// then 2, and stops because 4 is below 6.
        /// </summary>
        public void CheckLevel()
        {
            bool _done = false;
            while (!_done)
            {
                // Ends the loop before indexing, so this loop never raises level past
                // levelUpSkate.Length - 1.
                if (level + 1 >= levelUpSkate.Length)
                {
                    Debug.Log("Test");
                    _done = true;
                    break;
                }
                if (HeroStats.instance.skates >= levelUpSkate[level])
                {
                    if (level == 0) GUIManager.instance.ShowUnlockScreen(id);
                    else GUIManager.instance.ShowUpLevelScreen(id);

                    level++;
                    Game.instance.progressData.progress[Game.instance.GetProgressID()].skillLevels[id] = level;
                    continue;
                }
                else _done = true;
            }
        }
    }

    /// <summary>
    /// A stat bought with coins. coinsPerLevel[n] is the price to leave level n, coinsToLevelUp
    /// caches the price for the current level, and coinsInCurrentLevel is what SetLevel left over.
    /// </summary>
    [System.Serializable] 
    public class stat
    {
        public string name;
        public int level;
        [HideInInspector] public int[] levelUpCosts;
        public Props props;
        public int coins;
        public int[] coinsPerLevel;
        public int coinsToLevelUp;
        public int coinsInCurrentLevel;

        /// <summary>
        /// Labels and per-level value strings; GetStats and GenerateText index stats1 to stats3 by
        /// the stat's current level.
        /// </summary>
        [System.Serializable]
        public class Props
        {
            public string text1;
            public string text2;
            public string text3;
            public string[] stats1;
            public string[] stats2;
            public string[] stats3;
        }

        /// <summary>
        /// Advances one level when coinsPerLevel has an entry for the current level, charges
        /// totalCoins, refreshes the cached price and saves. If the new level equals
        /// levelUpCosts.Length, level is pinned to the last index and the price is zeroed, and the
        /// method returns without charging or saving.
        /// </summary>
        public void LvlUp()
        {
            if (coinsPerLevel.Length > level)
            {
                level++;
                if (level == levelUpCosts.Length)
                {
                    level = levelUpCosts.Length - 1;
                    coinsToLevelUp = 0;
                    Debug.Log("Cap");
                    return;
                }
                Debug.Log("LVLUP : " + level);
                Hero.instance.UpdateStats();

                // Uses the price cached before the increment, which is the cost of the level just
                // left; the next line replaces it.
                HeroStats.instance.totalCoins -= coinsToLevelUp;

                coinsToLevelUp = CalculateCoinsToLevelUp();
                HeroStats.instance.SetProgressData();
            }
        }

        /// <summary>
        /// Returns coinsPerLevel[level], or 0 when the array is null or level is past its end.
        /// </summary>
        public int CalculateCoinsToLevelUp()
        {
            int _cToLvlUp = 0;

            if (coinsPerLevel != null && coinsPerLevel.Length > level)
            {
                _cToLvlUp = coinsPerLevel[level];
            }

            return _cToLvlUp;
        }
    }

    public Abillity[] abillities;
    public stat[] stats;
    public int skates;
    public int energy;
    /// <summary>
    /// Upper bound that AddEnergy clamps to.
    /// </summary>
    public int maxEnergy = 10;

    /// <summary>
    /// Assigned in Awake; the nested classes reach the shared totals through it.
    /// </summary>
    public static HeroStats instance;

    public AudioClip[] monetSounds;
    /// <summary>
    /// Pickups between coin sounds; soundMonetsCurrent counts up to it and SayMonets resets it.
    /// </summary>
    public int soundMonets;
    public int soundMonetsCurrent;

    public AudioClip[] koolCatSounds;
    /// <summary>
    /// Heals between kool-cat sounds, counted by soundkoolCatCurrent in the same way as the coin
    /// sound.
    /// </summary>
    public int soundkoolCat = 5;
    public int soundkoolCatCurrent;

    public int totalCoins;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
	    
	}
	
	/// <summary>
	/// Ability levels are read by each ability's id, but stat levels are read by array position, so
	/// the order of stats must match statLevels. Each cached price is recomputed, then skates and
	/// coins are loaded and the hero is refreshed at full health.
	/// </summary>
	public void Loaddata()
    {
        for (int i = 0; i < abillities.Length; i++)
        {
            abillities[i].level = Game.instance.progressData.progress[Game.instance.GetProgressID()].skillLevels[abillities[i].id];
        }

        for (int i = 0; i < stats.Length; i++)
        {
            stats[i].level = Game.instance.progressData.progress[Game.instance.GetProgressID()].statLevels[i];
            stats[i].coinsToLevelUp = stats[i].CalculateCoinsToLevelUp();
        }

        skates = Game.instance.progressData.progress[Game.instance.GetProgressID()].skates;
        totalCoins = Game.instance.progressData.progress[Game.instance.GetProgressID()].coins;
        Debug.Log("Progress Data Loaded  :  Coins - " + totalCoins);
        Hero.instance.UpdateStats();
        Hero.instance.health = Hero.instance.maxHealth;
    }

    /// <summary>
    /// A negative count removes energy. The result is clamped to 0..maxEnergy and mirrored into the
    /// global save stats; for example, energy 8 plus 5 with maxEnergy 10 gives 10.
    /// </summary>
    public void AddEnergy(int count)
    {
        energy += count;
        energy = Mathf.Clamp(energy, 0, maxEnergy);
        Game.instance.progressData.stats.energy = energy;
    }

    /// <summary>
    /// Heals hp percent of maxHealth, truncated to an int and capped at maxHealth; for example,
    /// maxHealth 30 and hp 25 heal 7.
    /// </summary>
    public void UpKoolCat(float hp)
    {
        soundkoolCatCurrent++;
        if (soundkoolCatCurrent >= soundkoolCat) SayKoolCat();
        float _heal = Hero.instance.maxHealth * (hp/100f);
        Hero.instance.health += (int) _heal;
        Hero.instance.health = Mathf.Min(Hero.instance.health, Hero.instance.maxHealth);
    }

    private void CheckAbilities()
    {
        for (int i = 0; i < abillities.Length; i++)
        {
            abillities[i].CheckLevel();
        }
    }

    /// <summary>
    /// Spends stats[i].coins on successive levels. Each pass subtracts the current price locally
    /// and then calls LvlUp, which also charges totalCoins. The tenth subtraction breaks out before
    /// its LvlUp, so one call gains at most nine levels. Example: 25 coins and prices {10,10,20}
    /// from level 0 reach level 2 and leave 5, provided levelUpCosts is long enough.
    /// </summary>
    public void SetLevel(int i)
    {
        int _coins = stats[i].coins;

        int _tries = 0;

        // Strictly greater: coins exactly equal to the cached price don't start another pass.
        while (_coins > stats[i].coinsToLevelUp && stats[i].level < stats[i].coinsPerLevel.Length)
        {
            if (_coins - stats[i].coinsPerLevel[stats[i].level] < 0) break;
            _coins = _coins - (stats[i].coinsPerLevel[stats[i].level]);
            _tries++;
            if (_tries > 9) break;
            stats[i].LvlUp();
            if (stats[i].level >= stats[i].coinsPerLevel.Length) break;
        }

        stats[i].coinsInCurrentLevel = _coins;
    }

    /// <summary>
    /// Stat levels are written by array position. Before progressData.stats.gameStarted is set,
    /// this call does nothing.
    /// </summary>
    public void SetProgressData()
    {
        if (Game.instance.progressData.stats.gameStarted)
        {
            Debug.Log("Progress Data is set to slot : " + Game.instance.GetProgressID());
            for (int i = 0; i < stats.Length; i++)
            {
                Game.instance.progressData.progress[Game.instance.GetProgressID()].statLevels[i] = stats[i].level;
            }

            Game.instance.progressData.progress[Game.instance.GetProgressID()].coins = totalCoins;
            Game.instance.progressData.progress[Game.instance.GetProgressID()].skates = skates;
        }
    }

    /// <summary>
    /// Picks stats1, stats2 or stats3 by id for the first matching stat name and indexes it by that
    /// stat's level. Returns an empty string when nothing matches, id is not 1 to 3, or the chosen
    /// list is empty.
    /// </summary>
    public string GetStats(string name, int id)
    {
        foreach (HeroStats.stat _stat in stats)
        {
            if (_stat.name == name)
            { 
                if (_stat.props.stats1.Length > 0 && id == 1) return _stat.props.stats1[_stat.level];
                if (_stat.props.stats2.Length > 0 && id == 2) return _stat.props.stats2[_stat.level];
                if (_stat.props.stats3.Length > 0 && id == 3) return _stat.props.stats3[_stat.level];
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same lookup as GetStats, but prefixes the matching label; for example, text1 "Speed" and
    /// value "12" give "Speed 12".
    /// </summary>
    public string GenerateText(string name, int id)
    {
        foreach (HeroStats.stat _stat in stats)
        {
            if (_stat.name == name)
            {
                if (_stat.props.stats1.Length > 0 && id == 1) return _stat.props.text1 + " " + _stat.props.stats1[_stat.level];
                if (_stat.props.stats2.Length > 0 && id == 2) return _stat.props.text2 + " " + _stat.props.stats2[_stat.level];
                if (_stat.props.stats3.Length > 0 && id == 3) return _stat.props.text3 + " " + _stat.props.stats3[_stat.level];
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Id 9 counts as a skate: it is saved at once, then abilities are checked and the skate bar is
    /// updated. Any other id adds exactly one coin whatever count is, and passes count to
    /// AddEnergy.
    /// </summary>
    public void AddCoins(int count, int id)
    {
        soundMonetsCurrent++;
        if (soundMonetsCurrent >= soundMonets) SayMonets();

        if (id != 9)
        {
            totalCoins++;
            AddEnergy(count);
        }
        else
        {
            skates++;
            Game.instance.progressData.progress[Game.instance.GetProgressID()].skates = skates;
            CheckAbilities();
            SkateBar.instance.UpSkate();
        }

    }


    /// <summary>
    /// Plays a random clip when any exist and restarts the count either way.
    /// </summary>
    private void SayMonets()
    {
        if (monetSounds.Length > 0) AudioSource.PlayClipAtPoint(monetSounds[Random.Range(0, monetSounds.Length)], transform.position);
        soundMonetsCurrent = 0;
    }

    private void SayKoolCat()
    {
        if (koolCatSounds.Length > 0) AudioSource.PlayClipAtPoint(koolCatSounds[Random.Range(0, koolCatSounds.Length)], transform.position);
        soundkoolCatCurrent = 0;
    }

    /// <summary>
    /// Recomputes the first two cached prices only; the third stat is shown with its cached price.
    /// Needs at least three stats.
    /// </summary>
    private void ShowCoins(int id)
    {
        stats[0].coinsToLevelUp = stats[0].CalculateCoinsToLevelUp();
        stats[1].coinsToLevelUp = stats[1].CalculateCoinsToLevelUp();

        CoinCounter.instance.Show(stats[0].coinsInCurrentLevel + " / " + stats[0].coinsToLevelUp, stats[1].coinsInCurrentLevel + " / " + stats[1].coinsToLevelUp, stats[2].coinsInCurrentLevel + " / " + stats[2].coinsToLevelUp, id);
    }

    /// <summary>
    /// God mode succeeds without spending anything. Too little energy returns false and leaves
    /// energy unchanged. Unlike AddEnergy, this does not update the saved energy.
    /// </summary>
    public bool UseEnergy(int need)
    {
        if (Hero.instance.god) return true;

        if (need > energy) return false;

        energy -= need;

        return true;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
