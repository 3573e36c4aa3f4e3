/*
 * Covers the tutorial in level one: a trigger zone around the hero's start activates a tutorial
 * window that pauses time, pages through three pages, closes on Escape, resumes on its button and
 * hides while the hero is outside the zone. Tutorial builds these objects, and Page reads which
 * page is showing. The last test redirects Console output to check that the See Tutorial button
 * opens its web guide.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : World
{
    // A hint zone around the hero's start showing a tutorial screen with three pages and a
    // "got it" button, as a level holds them.
    static (TutorialTrigger, Tutorial_Screen, Tutorial_Menu) Tutorial()
    {
        TutorialTrigger trigger = null; Tutorial_Screen screen = null; Tutorial_Menu menu = null;
        Engine.Build(() =>
        {
            var zone = new GameObject("TutorialZone");
            var box = zone.AddComponent<BoxCollider2D>();
            // The 4 by 6 box sits at the origin, so (0, 1, 0) is inside it and (-10, 1, 0) is
            // outside.
            box.size = new Vector2(4, 6);
            box.isTrigger = true;
            trigger = zone.AddComponent<TutorialTrigger>();
            // Needs the Canvas of a loaded level, so Load must run before Tutorial.
            var window = Scenes.Obj("Tutorial", GameObject.Find("Canvas").transform);
            screen = window.AddComponent<Tutorial_Screen>();
            screen.joystickIcon = Scenes.Obj("JoystickIcon", window.transform);
            var pages = Scenes.Obj("Pages", window.transform);
            for (int i = 0; i < 3; i++) Scenes.Obj("Page" + i, pages.transform);
            menu = pages.AddComponent<Tutorial_Menu>();
            var gotIt = Scenes.Obj("GotIt", window.transform);
            // The button only calls UnPause, so time resumes while the window stays open.
            gotIt.AddComponent<Button>().onClick.AddListener(screen.UnPause);
            trigger.goActivate = window;
        });
        return (trigger, screen, menu);
    }

    /// <summary>
    /// Returns the index of the first active page, or -1 when none is active.
    /// </summary>
    static int Page(Tutorial_Menu menu) => Array.FindIndex(menu.tutorials, p => p.activeSelf);


    [Fact]
    public void HintZoneShowsTutorialThatPausesTurnsPagesAndClosesOnEscape()
    {
        Load(Scenes.Level1Index);
        var (_, screen, menu) = Tutorial();
        Engine.Step(3);
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Page(menu));
        // Three ShowNext calls wrap from page 0 back to page 0, and ShowPrevious then wraps from
        // page 0 to page 2.
        menu.ShowNext(); menu.ShowNext(); menu.ShowNext();
        Assert.Equal(0, Page(menu));
        menu.ShowPrevious();
        Assert.Equal(2, Page(menu));

        // The first Escape only closes the tutorial and restores time; the second opens the game
        // menu.
        Press(KeyCode.Escape);
        Assert.False(screen.gameObject.activeSelf);
        Assert.False(screen.joystickIcon.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GUIManager.instance.gameMenu.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(GUIManager.instance.gameMenu.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TutorialResumesByButtonAndHidesWhenTheHeroLeaves()
    {
        Load(Scenes.Level1Index);
        var (trigger, screen, menu) = Tutorial();
        Engine.Step(3);
        Assert.Equal(0, Time.timeScale);
        Click("GotIt");
        Assert.Equal(1, Time.timeScale);
        Assert.True(screen.gameObject.activeSelf);

        Hero.instance.transform.position = new Vector3(-10, 1, 0);
        Engine.Step(2);
        Assert.False(screen.gameObject.activeSelf);
        Hero.instance.transform.position = new Vector3(0, 1, 0);
        Engine.Step(2);
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal(0, Page(menu));
        // Deactivating the trigger hides the window at once, without a step.
        trigger.gameObject.SetActive(false);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SeeTutorialButtonOpensTheGuide()
    {
        Engine.Build(() => new GameObject("Help").AddComponent<SeeTutorial>());
        // Captures Console output, where the engine logs OpenURL calls; the original writer is
        // restored before the assert.
        TextWriter output = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        Engine.Step();
        // The label must match the button text exactly, newline included.
        GUI.clicked = "-- See Tutorial --\nLearn how to use Simple IK";
        Engine.Step();
        Console.SetOut(output);
        Assert.Contains("OpenURL http://www.takohi.com/use-simple-ik-on-unity/", log.ToString());
    }
}
