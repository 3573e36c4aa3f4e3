/*
 * Checks the game's level flow against a simulated Unity world: the menu, level choice with its
 * locks and ads, checkpoints, pickups, deaths, hardcore lives, winning, restarting, level
 * transitions and pausing. Each test writes a starting save with NewSave, loads a scene and drives
 * it with Put, Tap or Click. It then reads back both the live singletons (Game, Hero, HeroStats)
 * and the file on disk through Saved. StepUntil follows anything that reloads a scene, because the
 * new Game appears only some frames later. Each test here also requires that nothing was logged to
 * Debug.errors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : World
{
    /// <summary>
    /// Calls Load on every access, so assertions see what the game has written to disk rather than
    /// its in-memory copy.
    /// </summary>
    static ProgressContainer Saved => ProgressContainer.Load(Application.persistentDataPath);

    /// <summary>Writes a started game to disk, as New game leaves it.</summary>
    static void NewSave(bool hardcore = false, int lives = 5, int lastLevel = 0, int lastOpened = -1)
    {
        // Only the stats block is set. The tests treat lastOpened -1 as no level opened yet:
        // tapping Level1Lock stores 0 and tapping Level2Lock stores 1, so the value is a
        // zero-based level index.
        new ProgressContainer { stats = { gameStarted = true, hardcore = hardcore, lives = lives, lastLevel = lastLevel, lastOpenedLevel = lastOpened } }
            .Save(Application.persistentDataPath);
    }

    /// <summary>Runs frames until a new Game runs in that level.</summary>
    static void StepUntil(int level)
    {
        // Remembering the current Game lets the loop tell a freshly loaded scene from the one
        // being left, even when the same level index is reloaded.
        Game old = Game.instance;
        // The loop goes on until a different Game runs and the wanted level is loaded. It is
        // capped at 50 frames so a load that never happens ends the loop instead of hanging, and
        // the caller's assertions then fail.
        for (int i = 0; i < 50 && (Game.instance == old || Application.loadedLevel != level); i++) Engine.Step();
        // One more frame after the switch gives the new scene a frame of its own before the test
        // reads it.
        Engine.Step();
    }

    static void Put(float x, float y = 1)
    {
        // The hero is moved directly rather than walked. y defaults to 1, and the tests pass -20
        // to put him below the level, which they expect to end in a death with the lose screen.
        Hero.instance.transform.position = new Vector3(x, y, 0);
        // Two frames let the game react to the new position. For example, the coin at x 10, the
        // checkpoint at x 20 and the level end at x 80 are all reached this way.
        Engine.Step(2);
    }

    /// <summary>A tap, then a frame, as the player's click command does.</summary>
    static void Tap(string name)
    {
        Click(name);
        Engine.Step();
    }

    /// <summary>
    /// Unity's GameObject.Find returns only active objects, so this also tells whether a screen or
    /// button is currently visible.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void StartShowsTheMenuWhereEscapeDoesNotPauseAndInitLevelLoadsLevelOne()
    {
        Load(Scenes.MenuIndex);
        Assert.Equal("Test", Application.loadedLevelName);
        Assert.True(Shown("Play"));
        // Escape is not a pause key on the menu, so time must keep its scale of 1.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.Equal(1, Time.timeScale);

        // InitLevel is added inside Engine.Build so it starts as if the scene had held it; two
        // frames later level 1 must be loaded.
        Engine.Build(() => Scenes.Obj("Init").AddComponent<InitLevel>());
        Engine.Step(2);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AnOpenedLevelIsChosenWithAnAdThroughTheLoadingScreen()
    {
        // Level 1 starts locked even on a fresh save. Its button does nothing until its lock
        // overlay is tapped, and that tap records lastOpenedLevel 0.
        NewSave();
        Load(Scenes.MenuIndex);
        Tap("Play");
        Assert.True(Shown("Level1Lock"));
        Assert.True(Shown("Level2Locked"));
        Tap("Level1");                         // still locked: nothing happens
        Assert.Equal(Scenes.MenuIndex, Application.loadedLevel);
        Tap("Level1Lock");
        Assert.Equal(0, Saved.stats.lastOpenedLevel);

        int ads = Advertisement.showCount;
        // Click without a frame step, so the ad is counted as shown on the click itself. The
        // loading_screen scene then comes before level 1 runs.
        Click("Level1");
        Assert.Equal(ads + 1, Advertisement.showCount);
        Engine.Step();
        Assert.Equal("loading_screen", Application.loadedLevelName);
        StepUntil(Scenes.Level1Index);
        Assert.True(Shown("Hero"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void APassedLevelIsMarkedAndClosedWhileTheNextOneOpensWhenItsLockIsTapped()
    {
        // lastLevel 1 marks level 1 as passed, so it shows completed_locker and its button is
        // disabled. Level 2 stays disabled until its lock is tapped, which enables it and saves
        // its index 1.
        NewSave(lastLevel: 1);
        Load(Scenes.MenuIndex);
        Tap("Play");
        Transform level1 = GameObject.Find("Level1").transform, level2 = GameObject.Find("Level2").transform;
        Assert.True(level1.FindChild("completed_locker").gameObject.activeSelf);
        Assert.False(level1.GetComponent<Button>().enabled);
        Assert.False(level2.GetComponent<Button>().enabled);
        Tap("Level2Lock");
        Assert.True(level2.GetComponent<Button>().enabled);
        Assert.False(level2.FindChild("completed_locker").gameObject.activeSelf);
        Assert.Equal(1, Saved.stats.lastOpenedLevel);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ACheckpointIsSavedAndTheLevelRestartsThereWithOnlyItsStage()
    {
        // x 20 is where the checkpoint is reached, and it must mark the first progress entry as
        // saved on disk.
        NewSave();
        Load(Scenes.Level1Index);
        Put(20);
        Assert.False(Saved.progress[0].notSaved);

        // LastPoint reloads the level. The hero should come back at the checkpoint's x of 20 with
        // stage 0 switched off and stage 1 active.
        Game.instance.LastPoint();
        StepUntil(Scenes.Level1Index);
        Assert.Equal(20, Hero.instance.transform.position.x, 1);
        Assert.False(Game.instance.stages[0].activeSelf);
        Assert.True(Game.instance.stages[1].activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ALevelChosenFromTheMenuStartsAtItsBeginningNotAtItsCheckpoint()
    {
        // A checkpoint is saved at x 20 first. Leaving through the pause menu and choosing the
        // level again must still start at x 0 with stage 0 active.
        NewSave(lastOpened: 0);
        Load(Scenes.Level1Index);
        Put(20);
        Tap("PauseButton");
        Tap("ToMenu");
        Assert.Equal(Scenes.MenuIndex, Application.loadedLevel);
        Tap("Play");
        Tap("Level1");
        StepUntil(Scenes.Level1Index);
        Assert.Equal(0, Hero.instance.transform.position.x, 1);
        Assert.True(Game.instance.stages[0].activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CoinsAndSkatesCountAndThosePickedBeforeTheLastSaveAreGoneOnReload()
    {
        // The coin lies at x 10 and the skates at x 14. The skates also bring up the skill unlock
        // popup, whose tutorial is opened and closed with time running again afterwards. The
        // checkpoint at x 20 then saves both pickups.
        NewSave();
        Load(Scenes.Level1Index);
        Put(10);
        Assert.Equal(1, HeroStats.instance.totalCoins);
        Put(14);
        Assert.Equal(1, HeroStats.instance.skates);
        Assert.True(Shown("UnlockSkill0(Clone)"));
        Tap("ShowSkillTutorial");
        Tap("CloseSkillTutorial");
        Assert.Equal(1, Time.timeScale);
        Put(20);

        Game.instance.LastPoint();
        StepUntil(Scenes.Level1Index);
        // Both pickups were taken before the checkpoint saved, so the reloaded level must not
        // spawn them again, while the totals keep their 1.
        Assert.False(Shown("Coin"));
        Assert.False(Shown("Skate"));
        Assert.Equal(1, HeroStats.instance.totalCoins);
        Assert.Equal(1, HeroStats.instance.skates);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ACoinPickedAfterTheLastSaveComesBackAfterADeath()
    {
        // The coin is taken at x 10, but the hero falls before any checkpoint. Reloading from the
        // last point must bring the coin back because its pickup was never saved.
        NewSave();
        Load(Scenes.Level1Index);
        Put(10);
        Put(0, -20);
        Tap("LastPoint");
        StepUntil(Scenes.Level1Index);
        Assert.True(Shown("Coin"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void DeathsAreCountedAndEveryFourthShowsAnAd()
    {
        // The saved count goes 1, 2, 3 and then wraps to 0 on the fourth death (death % 4). That
        // fourth death is the only one that shows an ad, so the total rises by one.
        NewSave();
        int ads = Advertisement.showCount;
        for (int death = 1; death <= 4; death++)
        {
            // Each pass loads a fresh level, and only the save carries the death count between
            // loads.
            Load(Scenes.Level1Index);
            Put(0, -20);
            Assert.True(Shown("LoseScreen"));
            Assert.Equal(death % 4, Saved.stats.dies);
        }
        Assert.Equal(ads + 1, Advertisement.showCount);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HardcoreDeathsSpendLivesAndTheLastOneWipesTheGame()
    {
        // With two lives, the first fatal hit leaves 1 both in the HUD text and in the save.
        NewSave(hardcore: true, lives: 2);
        Load(Scenes.Level1Index);
        Hero.instance.TakeDamage(100);
        Assert.Equal("1", Find<Text>("Lives").text);
        Assert.Equal(1, Saved.stats.lives);

        // The second fatal hit, plus one frame, shows GameOver instead of the lose screen. It also
        // resets the save: no started game, hardcore off and an empty progress list.
        Load(Scenes.Level1Index);
        Hero.instance.TakeDamage(100);
        Engine.Step();
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("LoseScreen"));
        ProgressContainer wiped = Saved;
        Assert.False(wiped.stats.gameStarted);
        Assert.False(wiped.stats.hardcore);
        Assert.Empty(wiped.progress);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheLevelEndShowsTheWinScreenRecordsTheLevelAndNextLevelStartsFromItsTotals()
    {
        // The coin is taken at x 10, then the level end at x 80. The win screen replaces the HUD,
        // and the save records level 1 as passed with 1 coin.
        NewSave();
        Load(Scenes.Level1Index);
        Put(10);
        Put(80);
        Assert.True(Shown("WinScreen"));
        Assert.False(Shown("HUD"));
        Assert.Equal(1, Saved.stats.lastLevel);
        Assert.Equal(1, Saved.stats.coins);

        int ads = Advertisement.showCount;
        // NextLevel shows one ad on the tap. Level index 2 then starts with the coin total carried
        // over and a second progress entry for level 2.
        Tap("NextLevel");
        Assert.Equal(ads + 1, Advertisement.showCount);
        StepUntil(2);
        Assert.Equal(1, HeroStats.instance.totalCoins);
        Assert.Equal(2, Saved.progress[1].level);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ADeathBlocksALaterWinAndAWinBlocksALaterDeath()
    {
        // First half: the hero dies, then a boss-death win timed at 0.5 s is started, and 40
        // frames later the win screen must still be absent. Second half, in a fresh load: a win
        // with the default time shows its screen within two frames. Falling after that must
        // neither show the lose screen nor raise the saved deaths past the 1 left by the first
        // half.
        NewSave();
        Load(Scenes.Level1Index);
        Put(0, -20);
        var win = Scenes.Obj("BossDeath").AddComponent<B_Win>();
        win.time = 0.5f;
        win.DoBehaviour();
        Engine.Step(40);
        Assert.False(Shown("WinScreen"));

        Load(Scenes.Level1Index);
        win = Scenes.Obj("BossDeath").AddComponent<B_Win>();
        win.DoBehaviour();
        Engine.Step(2);
        Assert.True(Shown("WinScreen"));
        Put(0, -20);
        Assert.False(Shown("LoseScreen"));
        Assert.Equal(1, Saved.stats.dies);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RestartDropsTheLevelsProgressAndALevelTransitionLoadsTheNamedLevel()
    {
        // The coin at 10 and the checkpoint at 20 are both reached before the death. Restart must
        // ignore them both: the coin total is 0, the coin is back and the hero starts at x 0.
        NewSave();
        Load(Scenes.Level1Index);
        Put(10);
        Put(20);
        Put(0, -20);
        Tap("Restart");
        StepUntil(Scenes.Level1Index);
        Assert.Equal(0, HeroStats.instance.totalCoins);
        Assert.True(Shown("Coin"));
        Assert.Equal(0, Hero.instance.transform.position.x, 1);

        // A trigger zone at x 30 naming level_2 is built as part of the scene, and walking into it
        // must load that level by its name.
        Engine.Build(() => {
            GameObject zone = Scenes.Obj("Transition");
            zone.transform.position = new Vector3(30, 1, 0);
            zone.AddComponent<BoxCollider2D>().isTrigger = true;
            zone.AddComponent<LevelTransition>().nextLevelName = "level_2";
        });
        GUIManager.instance.mainMenu = null;   // a level whose GUI holds no main menu
        Put(30);
        StepUntil(2);
        Assert.Equal("level_2", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void EscapeAndTheHudPauseAndResumeUnlessPausingIsBlocked()
    {
        // GoRight gives the hero horizontal input first. Pausing with Escape must stop time and
        // also zero that input, and Resume restores the time scale.
        Load(Scenes.Level1Index);
        Tap("GoRight");
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Assert.True(Shown("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Hero.instance.inputH);
        Tap("Resume");
        Assert.Equal(1, Time.timeScale);

        // While CantPause is in force, Escape opens no pause menu. After CanPause, the HUD's pause
        // button pauses again.
        Game.instance.CantPause();
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.False(Shown("PauseMenu"));
        Game.instance.CanPause();
        Tap("PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(Debug.errors);
    }
}
