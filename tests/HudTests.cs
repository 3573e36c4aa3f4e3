using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : LevelWorld
{
    static GUIManager Gui => GUIManager.instance;

    [Fact]
    public void TheHudCountsThePickedUpCoinShowsBarsAndHitsAndTheLoseScreenAfterDeath()
    {
        StartLevel1();
        RideUntil(() => HeroStats.instance.totalCoins == 1);
        Hero.instance.TakeDamage(4);
        Engine.Step();
        Assert.Equal("1", Find<Text>("Coins").text);
        Assert.Equal("1", Find<Text>("Energy").text);
        Assert.Equal("0", Find<Text>("Skates").text);
        Assert.Equal(0.9f, Gui.energyBar.transform.localScale.y, 4);
        Assert.Equal(0.6f, Gui.healthBar.localScale.y, 4);

        Gui.SpawnFloatingText("2", 50, Color.red, Find<Transform>("Enemy").position + Vector3.up * 2f, true, 0.2f, 10f);
        Text hit = Gui.floatingTextCanvas.transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("2", hit.text);
        Assert.Equal(Color.red.r, hit.color.r);
        float y = hit.transform.position.y;
        Engine.Step(10);
        Assert.True(hit.transform.position.y > y);
        Assert.True(hit.color.a < 1);
        Engine.Step(45);
        Assert.False(hit);

        Hero.instance.TakeDamage(10);
        Engine.Step();
        Assert.True(GameObject.Find("LoseScreen"));
        Assert.True(GameObject.Find("LivesInfinite"));
        Assert.Null(GameObject.Find("Lives"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HardcoreDeathsShowTheLivesLeftThenGameOver()
    {
        StartLevel1("NewGameHardcore");
        Game.instance.progressData.stats.lives = 2;
        Game.instance.Save();
        Hero.instance.TakeDamage(100);
        Assert.Equal("1", Find<Text>("Lives").text);
        Assert.Null(GameObject.Find("LivesInfinite"));

        Click("LastPoint");
        Engine.Step();
        WaitForLevel1();
        Hero.instance.TakeDamage(100);
        Assert.True(GameObject.Find("GameOver"));
        Assert.Null(GameObject.Find("LoseScreen"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheBlackScreenFadesInAndOutOverASecondAndAWinSwapsTheHudForTheWinScreen()
    {
        StartLevel1();
        Image black = Gui.blackScreen;
        Assert.False(black.gameObject.activeSelf);
        Gui.ShowBlackScreen();
        Engine.Step(25);
        Assert.InRange(black.color.a, 0.4f, 0.6f);
        Engine.Step(30);
        Assert.Equal(1, black.color.a);
        Gui.HideBlackScreen();
        Engine.Step(25);
        Assert.InRange(black.color.a, 0.4f, 0.6f);
        Assert.True(black.gameObject.activeSelf);
        Engine.Step(30);
        Assert.False(black.gameObject.activeSelf);

        Game.instance.Win();
        Assert.True(GameObject.Find("WinScreen"));
        Assert.False(Gui.HUD.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
