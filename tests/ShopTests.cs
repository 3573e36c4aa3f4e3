/*
 * Plays level 1 through the menu and the stepped engine to check the checkpoint shop, stat and
 * skill purchases, energy limits, the skate bar, the coin counter and enemy scoring. LevelWorld
 * supplies the shared steps. StartLevel1 clicks through the menu and waits for the level scene,
 * RideUntil holds the right-move button until a condition holds or a step cap runs out, and
 * SavedLevel1 reads level 1's record back from the save file. Tests read and set singletons such
 * as HeroStats.instance, Hero.instance and GUIManager.instance directly, so the level must be
 * loaded before they are touched.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A new game started from the menu's buttons, playing level 1.</summary>
public abstract class LevelWorld : World
{
    /// <summary>
    /// Each button is clicked and then one engine step runs, so the panel the click opens is active
    /// before the next click looks for its button. The newGame parameter lets a caller click a
    /// different second button.
    /// </summary>
    protected static void StartLevel1(string newGame = "NewGame")
    {
        Load(Scenes.MenuIndex);
        foreach (string button in new[] { "Play", newGame, "Level1Lock", "Level1" })
        {
            Click(button);
            Engine.Step();
        }
        WaitForLevel1();
    }

    protected static void WaitForLevel1()
    {
        // Steps at most 200 frames until the loaded scene index becomes level 1. If it never does,
        // the loop just ends and the caller's asserts fail. The two extra steps let the new scene
        // run a couple of frames before the caller inspects it.
        for (int i = 0; i < 200 && Application.loadedLevel != Scenes.Level1Index; i++) Engine.Step();
        Engine.Step(2);
    }

    protected static void RideUntil(Func<bool> done)
    {
        // Done is checked before every step, so a condition that is already true costs no frames.
        // The 500-frame cap keeps a condition that never comes true from hanging the test. Stop is
        // pressed either way.
        Click("GoRight");
        for (int i = 0; i < 500 && !done(); i++) Engine.Step();
        Click("Stop");
    }


    /// <summary>
    /// Loads the container from the persistent data path, so this sees only what has been saved to
    /// disk, not the in-memory progress. Find gives the default value when no entry has level 1's
    /// scene index.
    /// </summary>
    protected static ProgressContainer.progressData SavedLevel1() =>
        ProgressContainer.Load(Application.persistentDataPath).progress.Find(p => p.level == Scenes.Level1Index);
}

public class ShopTests : LevelWorld
{
    /// <summary>
    /// Read on every use, so it follows whichever instance the current scene created.
    /// </summary>
    static HeroStats Stats => HeroStats.instance;

    /// <summary>
    /// Rides until one skate is collected, dismisses the skill tutorial, rides on to the checkpoint
    /// where the talent button appears, buys one stat with the single coin and closes the shop.
    /// </summary>
    [Fact]
    public void TheCheckpointOffersTheShopWhichSellsAStatForThePickedUpCoinAndSavesOnClose()
    {
        StartLevel1();
        // The first skate pickup is expected to leave one coin and to hide the HUD while the
        // tutorial is up.
        RideUntil(() => Stats.skates == 1);
        Assert.Equal(1, Stats.totalCoins);
        Assert.False(GUIManager.instance.HUD.activeSelf);
        Click("ShowSkillTutorial");
        Click("CloseSkillTutorial");
        RideUntil(() => GUIManager.instance.talentButton.activeInHierarchy);
        Engine.Step(30);

        Click("OpenShop");
        Engine.Step();
        // An open shop pauses the game by holding time scale at 0.
        Assert.Equal(0, Time.timeScale);
        // Health is lowered to 4 so the refill shows. Buying stat 0 for the one coin raises it to
        // level 1 and sets health to 12. That leaves 0 coins, so stat 1 shows CantBuy1 instead of
        // Buy1.
        Hero.instance.health = 4;
        Click("Buy0");
        Assert.Equal(0, Stats.totalCoins);
        Assert.Equal(1, Stats.stats[0].level);
        Assert.Equal(12, Hero.instance.health);
        Assert.Null(GameObject.Find("Buy1"));
        Assert.True(GameObject.Find("CantBuy1"));

        // Closing restores time scale 1, removes the shop and writes the stat level and the coin
        // count to disk, where SavedLevel1 reads them back.
        Click("CloseShop");
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("Shop"));
        Assert.Equal(1, SavedLevel1().statLevels[0]);
        Assert.Equal(0, SavedLevel1().coins);
        // Riding until the talent button hides checks that the hero leaves the checkpoint zone,
        // ending between x 21 and 23.
        RideUntil(() => !GUIManager.instance.talentButton.activeSelf);
        Assert.InRange(Hero.instance.transform.position.x, 21, 23);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void WithTooFewCoinsNothingIsSoldAndTheIKeyOpensAndClosesTheShop()
    {
        StartLevel1();
        // HeroInZone is called directly instead of riding there. With no coins the talent button
        // is expected to stay inactive.
        GUIManager.instance.HeroInZone();
        Assert.False(GUIManager.instance.talentButton.activeSelf);

        Press(KeyCode.I);
        // Time scale is forced back to 1 before the step, so the assert proves that the open shop
        // sets it to 0 again during the frame.
        Time.timeScale = 1;
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("CantBuy2"));
        // AddLevel on stat 2 with zero coins must change neither the level nor the coin total.
        ShopController_Stats.instance.AddLevel(2);
        Assert.Equal(0, Stats.stats[2].level);
        Assert.Equal(0, Stats.totalCoins);

        Press(KeyCode.I);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("Shop"));
        Assert.NotNull(SavedLevel1());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EachLevelCostsItsOwnPriceUpToTheCapAndOnlyHealthRefills()
    {
        StartLevel1();
        // Health 4 lets the test check that buying stat 1 leaves health alone, while stat 0 in the
        // first test refills it.
        Stats.totalCoins = 20;
        Hero.instance.health = 4;
        GUIManager.instance.HeroInZone();
        Click("OpenShop");
        Engine.Step();

        // Stat 1's first level costs 1 coin and widens the damage label to 2-3.
        Click("Buy1");
        Assert.Equal(4, Hero.instance.health);
        Assert.Equal("2-3", Find<Text>("Damage").text);
        // Five purchases of stat 2 cost 1+2+3+4+5, one coin more per level. With the earlier coin
        // spent, 20 - 1 - 15 = 4 coins remain.
        for (int i = 0; i < 5; i++) Click("Buy2");
        Assert.Equal(5, Stats.stats[2].level);
        Assert.Equal(20 - 1 - (1 + 2 + 3 + 4 + 5), Stats.totalCoins);
        // Setting the stat's coins and calling SetLevel recomputes coinsInCurrentLevel as 3 and
        // shows 30% on the Crit label. At level 5 Buy2 is gone, while stat 0 still offers its next
        // level for 1 coin.
        Stats.stats[2].coins = 3;
        Stats.SetLevel(2);
        Assert.Equal(3, Stats.stats[2].coinsInCurrentLevel);
        Assert.Equal("30%", Find<Text>("Crit").text);
        Assert.Null(GameObject.Find("Buy2"));
        Assert.True(GameObject.Find("Buy0"));
        Assert.Equal("1", Find<Text>("Cost0").text);
        // All six icons of stat 2 are lit at level 5. The level is also written into the in-memory
        // progress record for the current level.
        Assert.Equal(new[] { true, true, true, true, true, true }, Array.ConvertAll(ShopController_Stats.instance.stats[2].icons, g => g.activeSelf));
        Assert.Equal(5, Game.instance.progressData.progress[Game.instance.GetProgressID()].statLevels[2]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EnoughSkatesAtOnceUnlockAndLevelEverySkillAndFillTheSkateBar()
    {
        StartLevel1();
        // Starting from 9 skates, one pickup reaches 10. In one go this unlocks each of the three
        // skills and levels it to 2, and the saved skill levels keep a fourth slot at 0.
        Stats.skates = 9;
        RideUntil(() => Stats.skates == 10);
        Assert.Equal(new[] { 2, 2, 2 }, Array.ConvertAll(Stats.abillities, a => a.level));
        Assert.Equal(new[] { 2, 2, 2, 0 }, Game.instance.progressData.progress[Game.instance.GetProgressID()].skillLevels);
        for (int i = 0; i < 3; i++)
        {
            // One unlock popup and one level-up popup is spawned per skill, found by their
            // instantiated clone names.
            Assert.True(GameObject.Find("UnlockSkill" + i + "(Clone)"));
            Assert.True(GameObject.Find("SkillLevelUp" + i + "(Clone)"));
        }
        Assert.False(GUIManager.instance.HUD.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The fill's x scale is compared with 10/49 to four decimals.
        Assert.Equal(10 / 49f, Find<Image>("SkateFill").rectTransform.localScale.x, 4);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheSkateBarAppearsOnASkateAndFadesAfterItsShowTime()
    {
        StartLevel1();
        // With each skill already at level 3, a skate unlocks nothing, so no unlock popup appears
        // and only the skate bar reacts.
        foreach (HeroStats.Abillity a in Stats.abillities) a.level = 3;
        Image fill = Find<Image>("SkateFill");
        // The fill starts fully transparent. It is opaque within 30 frames of the pickup and fades
        // back to 0 after 200 more.
        Assert.Equal(0, fill.color.a);
        RideUntil(() => Stats.skates == 1);
        Assert.Null(GameObject.Find("UnlockSkill0(Clone)"));
        Engine.Step(30);
        Assert.Equal(1, fill.color.a);
        Engine.Step(200);
        Assert.Equal(0, fill.color.a);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EnergyStaysWithinItsMaximumAndIsSpentOnlyWhenThereIsEnough()
    {
        StartLevel1();
        // Adding 15 clamps at a maximum of 10, visible in the saved stats. Spending 11 then fails,
        // and spending 4 succeeds and leaves 6.
        Stats.AddEnergy(15);
        Assert.Equal(10, Game.instance.progressData.stats.energy);
        Assert.False(Stats.UseEnergy(11));
        Assert.True(Stats.UseEnergy(4));
        Assert.Equal(6, Stats.energy);
        // In god mode UseEnergy reports success for any amount without lowering energy. A negative
        // add clamps at 0.
        Hero.instance.god = true;
        Assert.True(Stats.UseEnergy(100));
        Assert.Equal(6, Stats.energy);
        Stats.AddEnergy(-20);
        Assert.Equal(0, Stats.energy);
    }

    [Fact]
    public void LoadedStatLevelsSetTheNextPriceAndTheHerosFullHealth()
    {
        // The level scene is loaded without the menu. A stored level 2 for stat 0, passed through
        // Loaddata, makes the next level cost 3 and sets health to 14, against 12 at level 1 in
        // the first test.
        Load(Scenes.Level1Index);
        Game.instance.progressData.progress[Game.instance.GetProgressID()].statLevels[0] = 2;
        Stats.Loaddata();
        Assert.Equal(3, Stats.stats[0].coinsToLevelUp);
        Assert.Equal(14, Hero.instance.health);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheSkillAndSkatePanelsShowLevelsAndSkatesEachTimeTheShopOpens()
    {
        StartLevel1();
        // These values are set before the shop opens, so the panels must read them when it opens.
        Stats.abillities[1].level = 2;
        Stats.skates = 3;
        Press(KeyCode.I);
        Engine.Step();
        ShopController_Skills.Skill[] skills = Find<ShopController_Skills>("SkillsPanel").skills;
        ShopController_Skates skates = Find<ShopController_Skates>("SkatesPanel");
        // Skill 0, at level 0, stays locked with no icons lit. Skill 1 is unlocked with two of its
        // three icons lit.
        Assert.True(skills[0].lockIcon.activeSelf);
        Assert.Equal(new[] { false, false, false }, On(skills[0].icons));
        Assert.False(skills[1].lockIcon.activeSelf);
        Assert.Equal(new[] { true, true, false }, On(skills[1].icons));
        Assert.True(skills[2].CheckCost());    // costs exactly the 3 skates
        Assert.False(skills[1].CheckCost());
        // One skate icon is lit per skate, out of five, and the count is printed as text.
        Assert.Equal(new[] { true, true, true, false, false }, On(skates.skateIcons));
        Assert.Equal("3", skates.text.text);

        // Closing, adding a skate and reopening checks that the panel refreshes on every open.
        Press(KeyCode.I);
        Stats.skates = 4;
        Press(KeyCode.I);
        Engine.Step();
        Assert.Equal(new[] { true, true, true, true, false }, On(skates.skateIcons));
        Assert.Equal("4", skates.text.text);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Maps objects to their activeSelf flags so arrays can be compared.
    /// </summary>
    static bool[] On(GameObject[] objects) => Array.ConvertAll(objects, g => g.activeSelf);

    [Fact]
    public void TheCoinCounterPopsTheNamedCountThenFadesAfterItsShowTime()
    {
        Text[] texts = new Text[3];
        CoinCounter counter = null;
        // The counter is built from scratch: three texts in red, green, crit order, each wrapped
        // as a part, with a one-second show time.
        Engine.Build(() =>
        {
            counter = Scenes.Obj("CoinCounter").AddComponent<CoinCounter>();
            for (int i = 0; i < 3; i++) texts[i] = Scenes.Obj("Count" + i, counter.transform).AddComponent<Text>();
            counter.redText = texts[0]; counter.greenText = texts[1]; counter.critText = texts[2];
            counter.parts = Array.ConvertAll(texts, t => new CoinCounter.Part { obj = t.gameObject });
            counter.showTime = 1;
        });
        Engine.Step();
        Assert.Equal(0, texts[1].color.a);
        // The final argument 1 selects part 1, the green text, which alone pops to scale 1.1.
        counter.Show("1 / 2", "3 / 4", "0 / 1", 1);
        Assert.Equal("3 / 4", texts[1].text);
        Assert.Equal(1.1f, texts[1].transform.localScale.x, 4);
        Assert.Equal(1, texts[0].transform.localScale.x);
        // Within 10 frames the pop settles to scale 1 at full alpha. 75 frames after Show, 1.5 s
        // at the 0.02 s frame, the text is mid-fade.
        Engine.Step(10);
        Assert.Equal(1, texts[1].transform.localScale.x);
        Assert.Equal(1, texts[1].color.a);
        Engine.Step(65);
        Assert.InRange(texts[1].color.a, 0.4f, 0.6f);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AnEnemysDeathAddsItsScore()
    {
        Load(Scenes.Level1Index);
        // A score manager is added to the level, and killing the enemy named Enemy must add 10 to
        // its score.
        Engine.Build(() => Scenes.Obj("ScoreManager").AddComponent<ScoreManager>());
        Engine.Step();
        Find<Enemy>("Enemy").Die();
        Assert.Equal(10, ScoreManager.instance.score);
        Assert.Empty(Debug.errors);
    }
}
