/*
 * Checks level 1's HUD and screen overlays, reached through GUIManager and through scene objects
 * found by name: counters and bars, floating hit text, lose, game over and win screens, black
 * screen fades, the screen scaler, hint icons, the death screen, the phone layout and the boss
 * bar. Most tests start the level with StartLevel1, add UI pieces with Engine.Build so their Awake
 * runs once all are made, then step the engine to let fades and updates play out. GameObject.Find
 * sees only active objects, so null from it means a panel is hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HudTests : LevelWorld
{
    static GUIManager Gui => GUIManager.instance;

    [Fact]
    public void TheHudCountsThePickedUpCoinShowsBarsAndHitsAndTheLoseScreenAfterDeath()
    {
        StartLevel1();
        // Riding until the first coin is picked up and then taking 4 damage leaves one coin, one
        // energy and no skates, the energy bar at 0.9 and the health bar at 0.6.
        RideUntil(() => HeroStats.instance.totalCoins == 1);
        Hero.instance.TakeDamage(4);
        Engine.Step();
        Assert.Equal("1", Find<Text>("Coins").text);
        Assert.Equal("1", Find<Text>("Energy").text);
        Assert.Equal("0", Find<Text>("Skates").text);
        Assert.Equal(0.9f, Gui.energyBar.transform.localScale.y, 4);
        Assert.Equal(0.6f, Gui.healthBar.localScale.y, 4);

        Gui.SpawnFloatingText("2", 50, Color.red, Find<Transform>("Enemy").position + Vector3.up * 2f, true, 0.2f, 10f);
        // The text spawned above the Enemy is the canvas's first child; it must rise and fade
        // within 10 steps and be destroyed by 55.
        Text hit = Gui.floatingTextCanvas.transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("2", hit.text);
        Assert.Equal(Color.red.r, hit.color.r);
        float y = hit.transform.position.y;
        Engine.Step(10);
        Assert.True(hit.transform.position.y > y);
        Assert.True(hit.color.a < 1);
        Engine.Step(45);
        Assert.False(hit);

        // Another 10 damage kills the hero: the lose screen shows, and a normal game shows
        // infinite lives instead of a count.
        Hero.instance.TakeDamage(10);
        Engine.Step();
        Assert.True(GameObject.Find("LoseScreen"));
        Assert.True(GameObject.Find("LivesInfinite"));
        Assert.Null(GameObject.Find("Lives"));
        // Restart must clear the lose screen within 70 steps.
        Gui.Restart();
        Engine.Step(70);
        Assert.Null(GameObject.Find("LoseScreen"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HardcoreDeathsShowTheLivesLeftThenGameOver()
    {
        StartLevel1("NewGameHardcore");
        // With 2 lives saved in hardcore, one death leaves 1, shown in Lives, with no
        // infinite-lives marker.
        Game.instance.progressData.stats.lives = 2;
        Game.instance.Save();
        Hero.instance.TakeDamage(100);
        Assert.Equal("1", Find<Text>("Lives").text);
        Assert.Null(GameObject.Find("LivesInfinite"));

        // LastPoint reloads the level; the second death, with no lives left, shows GameOver
        // instead of the lose screen.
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
        // A fade reaches half alpha by 25 steps and is complete by 55; hiding keeps the object
        // active until the fade ends, then deactivates it.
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

        // Win swaps the HUD for the win screen at once, without a step.
        Game.instance.Win();
        Assert.True(GameObject.Find("WinScreen"));
        Assert.False(Gui.HUD.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheScreenScalerPlacesAtAPercentOfEachSideAndScalesWithTheWidth()
    {
        Transform icon = null;
        Engine.Build(() =>
        {
            Camera ui = Scenes.Obj("UICamera").AddComponent<Camera>();
            ui.transform.position = new Vector3(0, 0, -10);
            icon = Scenes.Obj("ScaledIcon").transform;
            var scaler = icon.gameObject.AddComponent<ScreenScaler>();
            scaler.uiCamera = ui;
            // Position is in percent of each side: 50 across and 75 up put the icon at x 0 and y
            // 2.5 for this camera, and its scale follows the screen width over 800.
            scaler.position = new Vector3(50, 75, 10);
        });
        Engine.Step();
        Assert.Equal(0, icon.position.x, 4);
        Assert.Equal(2.5f, icon.position.y, 4);
        Assert.Equal(Screen.width / 800f, icon.localScale.y, 4);
    }

    [Fact]
    public void HintIconsFollowTheHudAndTheStanceAndTheirHiddenStateIsSaved()
    {
        StartLevel1();
        // helpersHidden is set before the helper is built, so the icons start hidden.
        Game.instance.progressData.settings.helpersHidden = true;
        GUI_Zone_Helper helper = null;
        Engine.Build(() =>
        {
            helper = Scenes.Obj("ZoneHelper").AddComponent<GUI_Zone_Helper>();
            helper.icons = new GUI_Zone_Helper.Icon[3];
            for (int i = 0; i < 3; i++)
                helper.icons[i] = new GUI_Zone_Helper.Icon
                {
                    image = Scenes.Obj("Hint" + i, helper.transform).AddComponent<Image>(),
                    onSkate = new Sprite { name = "skate" + i }, onLegs = new Sprite { name = "legs" + i }
                };
            helper.specialAttackIcon = Scenes.Obj("SpecialHint", helper.transform, false);
            Scenes.Obj("UISet").AddComponent<NewUISet>().stance = true;
        });
        Engine.Step();
        Assert.Null(GameObject.Find("Hint1"));
        // Even while hidden, each icon gets its skate sprite.
        Assert.Equal("skate1", helper.icons[1].image.sprite.name);

        // ShowHud clears helpersHidden and shows Hint1 while Hint0 stays hidden; HideHud sets it
        // back, and progress saved and read from persistentDataPath keeps it true.
        Gui.ShowHud();
        Assert.Null(GameObject.Find("Hint0"));
        Assert.True(GameObject.Find("Hint1"));
        Assert.False(Game.instance.progressData.settings.helpersHidden);
        Gui.HideHud();
        Assert.Null(GameObject.Find("Hint1"));
        Game.instance.Save();
        Assert.True(ProgressContainer.Load(Application.persistentDataPath).settings.helpersHidden);

        Gui.ShowHud();
        // Leaving the skate swaps the icon to its legs sprite after one step.
        Hero.instance.onSkate = false;
        Engine.Step();
        Assert.Equal("legs1", helper.icons[1].image.sprite.name);
        // After the switch to the special attack icon, a hide and show brings SpecialHint back in
        // place of the hint icons.
        helper.SwitchToSpecialAttackIcon();
        Gui.HideHud();
        Gui.ShowHud();
        Assert.True(GameObject.Find("SpecialHint"));
        Assert.Null(GameObject.Find("Hint1"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheDeathScreenFadesInShowsItsScreenAndFadesOut()
    {
        StartLevel1();
        DeathScreen screen = null;
        Engine.Build(() =>
        {
            screen = Scenes.Obj("DeathScreen").AddComponent<DeathScreen>();
            screen.blackScreen = Scenes.Obj("DeathBlack", screen.transform).AddComponent<Image>();
            screen.screenMain = Scenes.Obj("DeathMain", screen.transform);
            screen.disableGO = Scenes.Obj("DeathHides", screen.transform);
            screen.blackScreenAppearSpeed = screen.blackScreenDisappearSpeed = 2;
        });
        // With both speeds at 2 the black is half in by 13 steps; then the main screen shows,
        // disableGO is hidden and the hero is blocked, and 30 steps later the black has faded out
        // and is deactivated.
        Engine.Step(13);
        Assert.False(screen.screenMain.activeSelf);
        Assert.InRange(screen.blackScreen.color.a, 0.4f, 0.6f);
        Engine.Step(40);
        Assert.True(screen.screenMain.activeSelf);
        Assert.False(screen.disableGO.activeSelf);
        Assert.True(Hero.instance.blockMovement);
        Engine.Step(30);
        Assert.False(screen.blackScreen.gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ThePhoneLayoutHandsItsBarsAndJoystickSensorToTheHud()
    {
        StartLevel1();
        DeviceSwitcher.Phone phone = null;
        Engine.Build(() =>
        {
            phone = Scenes.Obj("DeviceSwitcher").AddComponent<DeviceSwitcher>().phone;
            // The phone HUD starts inactive and is switched on by the first step.
            phone.objs = new[] { Scenes.Obj("PhoneHud", null, false) };
            phone.joystickSensor = Scenes.Obj("PhoneSensor");
            phone.joystickSensor.AddComponent<EventTrigger>();
            phone.healthBar = Scenes.Obj("PhoneHealth").AddComponent<RectTransform>();
            phone.energyBar = Scenes.Obj("PhoneEnergy").AddComponent<Image>();
        });
        Engine.Step();
        Assert.True(GameObject.Find("PhoneHud"));
        Hero.instance.TakeDamage(5);
        HeroStats.instance.AddEnergy(2);
        Engine.Step();
        // 5 damage halves the phone's health bar and adding 2 energy leaves its energy bar at 0.8.
        Assert.Equal(0.5f, phone.healthBar.localScale.y, 4);
        Assert.Equal(0.8f, phone.energyBar.transform.localScale.y, 4);

        Hero.instance.ActivateBlock();
        // Releasing the pointer on the joystick sensor must end the hero's block.
        phone.joystickSensor.GetComponent<EventTrigger>().OnPointerUp(new PointerEventData(EventSystem.current));
        Assert.False(Hero.instance.block);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheBossBarShowsASpottingEnemysHealthAndTheHeartsSum()
    {
        StartLevel1();
        foreach (HeroStats.Abillity a in HeroStats.instance.abillities) a.level = 3;
        Enemy enemy = Find<Enemy>("Enemy");
        BossUI boss = null;
        Engine.Build(() =>
        {
            boss = Scenes.Obj("BossUI").AddComponent<BossUI>();
            boss.canvas = Scenes.Obj("BossCanvas");
            GameObject bar = Scenes.Obj("BossHp", boss.canvas.transform);
            bar.AddComponent<RectTransform>();
            boss.hpBar = bar.AddComponent<Image>();
            // The HP bar on the level's enemy keeps the boss canvas hidden until that enemy spots
            // the hero.
            enemy.gameObject.AddComponent<Enemy_HPbar>();
        });
        Engine.Step();
        Assert.False(boss.canvas.activeSelf);
        RideUntil(() => enemy.heroSpotted);
        Engine.Step();
        Assert.True(boss.canvas.activeSelf);
        enemy.health = 1;
        Engine.Step();
        // At 1 health the bar's x scale must be a third.
        Assert.Equal(1 / 3f, boss.hpBar.rectTransform.localScale.x, 4);
        Object.Destroy(enemy.gameObject);
        Engine.Step();
        // Destroying the enemy hides the canvas again.
        Assert.False(boss.canvas.activeSelf);

        Heart_2_5[] hearts = new Heart_2_5[2];
        Engine.Build(() =>
        {
            Scenes.Obj("HeartsUI").AddComponent<HeartsUI>();
            for (int i = 0; i < 2; i++)
            {
                GameObject g = Scenes.Obj("Heart" + i);
                g.AddComponent<AudioSource>();
                g.AddComponent<ColorChanger>();
                hearts[i] = g.AddComponent<Heart_2_5>();
                // The hearts hold 4 and 8 health, 12 in all, and HeartsUI shows the boss canvas
                // once they exist.
                hearts[i].health = 4 * (i + 1);
                hearts[i].explosions = new[] { Scenes.Obj("Explosion", null, false) };
            }
        });
        Engine.Step(2);
        Assert.True(boss.canvas.activeSelf);
        // 3 damage to the second heart leaves 9 of the 12, so the bar's x scale is 9 / 12.
        hearts[1].SendMessage("TakeDamageWorld", 3);
        Assert.Equal(9 / 12f, boss.hpBar.rectTransform.localScale.x, 4);
        Assert.Empty(Debug.errors);
    }
}
