using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A new game started from the menu's buttons, playing level 1.</summary>
public abstract class LevelWorld : World
{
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
        for (int i = 0; i < 200 && Application.loadedLevel != Scenes.Level1Index; i++) Engine.Step();
        Engine.Step(2);
    }

    protected static void RideUntil(Func<bool> done)
    {
        Click("GoRight");
        for (int i = 0; i < 500 && !done(); i++) Engine.Step();
        Click("Stop");
    }

    protected static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    protected static ProgressContainer.progressData SavedLevel1() =>
        ProgressContainer.Load(Application.persistentDataPath).progress.Find(p => p.level == Scenes.Level1Index);
}

public class ShopTests : LevelWorld
{
    static HeroStats Stats => HeroStats.instance;

    [Fact]
    public void TheCheckpointOffersTheShopWhichSellsAStatForThePickedUpCoinAndSavesOnClose()
    {
        StartLevel1();
        RideUntil(() => Stats.skates == 1);
        Assert.Equal(1, Stats.totalCoins);
        Assert.False(GUIManager.instance.HUD.activeSelf);
        Click("ShowSkillTutorial");
        Click("CloseSkillTutorial");
        RideUntil(() => GUIManager.instance.talentButton.activeInHierarchy);
        Engine.Step(30);

        Click("OpenShop");
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Hero.instance.health = 4;
        Click("Buy0");
        Assert.Equal(0, Stats.totalCoins);
        Assert.Equal(1, Stats.stats[0].level);
        Assert.Equal(12, Hero.instance.health);
        Assert.Null(GameObject.Find("Buy1"));
        Assert.True(GameObject.Find("CantBuy1"));

        Click("CloseShop");
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("Shop"));
        Assert.Equal(1, SavedLevel1().statLevels[0]);
        Assert.Equal(0, SavedLevel1().coins);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void WithTooFewCoinsNothingIsSoldAndTheIKeyOpensAndClosesTheShop()
    {
        StartLevel1();
        GUIManager.instance.HeroInZone();
        Assert.False(GUIManager.instance.talentButton.activeSelf);

        PressKey(KeyCode.I);
        Time.timeScale = 1;
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("CantBuy2"));
        ShopController_Stats.instance.AddLevel(2);
        Assert.Equal(0, Stats.stats[2].level);
        Assert.Equal(0, Stats.totalCoins);

        PressKey(KeyCode.I);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("Shop"));
        Assert.NotNull(SavedLevel1());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EachLevelCostsItsOwnPriceUpToTheCapAndOnlyHealthRefills()
    {
        StartLevel1();
        Stats.totalCoins = 20;
        Hero.instance.health = 4;
        GUIManager.instance.HeroInZone();
        Click("OpenShop");
        Engine.Step();

        Click("Buy1");
        Assert.Equal(4, Hero.instance.health);
        Assert.Equal("2-3", Find<Text>("Damage").text);
        for (int i = 0; i < 5; i++) Click("Buy2");
        Assert.Equal(5, Stats.stats[2].level);
        Assert.Equal(20 - 1 - (1 + 2 + 3 + 4 + 5), Stats.totalCoins);
        Assert.Equal("30%", Find<Text>("Crit").text);
        Assert.Null(GameObject.Find("Buy2"));
        Assert.True(GameObject.Find("Buy0"));
        Assert.Equal("1", Find<Text>("Cost0").text);
        Assert.Equal(new[] { true, true, true, true, true, true }, Array.ConvertAll(ShopController_Stats.instance.stats[2].icons, g => g.activeSelf));
        Assert.Equal(5, Game.instance.progressData.progress[Game.instance.GetProgressID()].statLevels[2]);
        Assert.Empty(Debug.errors);
    }
}
