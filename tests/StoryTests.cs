using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : World
{
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static Text TextObj(string name, Transform parent)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<RectTransform>();
        return g.AddComponent<Text>();
    }

    // A trigger zone that activates its target and sends it DoBehaviour when the hero enters.
    static GameObject Zone(string name, float x, float width, GameObject target)
    {
        GameObject g = Obj(name, null, x, 2);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, 6);
        box.isTrigger = true;
        if (target) g.AddComponent<TriggerActivate>().target = target;
        return g;
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    [Fact]
    public void DialogShowsItsMessagesInTurnOnClicksAndItsEndFadesIntoTheCredits()
    {
        Load(Scenes.Level1Index);
        DialogSystem dialog = null;
        DialogCutScene scene = null;
        GameObject credits = null, creditsText = null;
        Engine.Build(() =>
        {
            Transform canvas = GameObject.Find("Canvas").transform;
            dialog = Obj("DialogSystem", canvas).AddComponent<DialogSystem>();
            dialog.holder = Obj("DialogPanel", canvas);
            dialog.char1Text = TextObj("Char1", dialog.holder.transform);
            dialog.char2Text = TextObj("Char2", dialog.holder.transform);
            scene = Obj("Dialog").AddComponent<DialogCutScene>();
            scene.gameObject.SetActive(false);
            scene.messages = new[]
            {
                new DialogCutScene.message { character = 1, text = "Who are you?" },
                new DialogCutScene.message { character = 2, text = "Your pet." },
                new DialogCutScene.message { character = 1, text = "Then follow me." },
            };
            var fade = Obj("FadeOut").AddComponent<BlackScreenShow>();
            fade.delay = 0.5f;
            scene.endObject = fade.gameObject;
            credits = fade.activate = Obj("Credits");
            creditsText = Obj("CreditsText", credits.transform, 0, -10);
            var roll = credits.AddComponent<Credits>();
            roll.speed = 5;
            roll.text = creditsText;
            credits.SetActive(false);
            Zone("DialogZone", 0, 4, scene.gameObject);
        });
        Engine.Step(3);
        Assert.True(dialog.holder.activeSelf);
        Assert.False(GUIManager.instance.HUD.activeSelf);
        Assert.Equal(("Who are you?", ""), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.Equal(("", "Your pet."), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.Equal(("Then follow me.", ""), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.False(scene.gameObject.activeSelf);
        Assert.False(dialog.holder.activeSelf);
        Assert.True(GUIManager.instance.HUD.activeSelf);

        Engine.Step(30);
        Assert.True(GUIManager.instance.blackScreen.gameObject.activeSelf);
        Assert.False(credits.activeSelf);
        Engine.Step(50);
        Assert.True(credits.activeSelf);
        Engine.Step(20);
        Assert.InRange(creditsText.transform.position.y, -8, 0);
        credits.SetActive(false);
        credits.SetActive(true);
        Assert.Equal(-10, creditsText.transform.position.y);
        Assert.Empty(Debug.errors);
    }

    // The intro dialog as the menu scene holds it: a phone with its screen, a bubble prefab, and
    // three messages from both senders, one of them a picture.
    static SmartPhoneAnimator Intro(bool startMenu = true)
    {
        SmartPhoneAnimator intro = null;
        Engine.Build(() =>
        {
            var prefabs = Obj("PhonePrefabs");
            prefabs.SetActive(false);
            GameObject bubble = Obj("Bubble", prefabs.transform);
            bubble.AddComponent<RectTransform>();
            bubble.AddComponent<Image>();
            var message = bubble.AddComponent<SmartPhoneMessage>();
            message.textInst = TextObj("BubbleText", bubble.transform);
            GameObject picture = Obj("BubbleImage", bubble.transform);
            picture.AddComponent<RectTransform>();
            message.image = picture.AddComponent<Image>();
            message.textInst.gameObject.SetActive(false);
            message.image.gameObject.SetActive(false);

            GameObject phone = Obj("Phone", GameObject.Find("Canvas").transform);
            var ui = phone.AddComponent<SmartPhoneUI>();
            phone.AddComponent<AudioSource>();
            ui.messagePrefab = bubble;
            ui.screen = Obj("PhoneScreen", phone.transform).AddComponent<Image>();
            ui.screen.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 600);
            ui.color1 = Color.green;
            ui.color2 = Color.blue;
            ui.sender1Sound = new AudioClip { name = "beep" };
            ui.sender2Sound = new AudioClip { name = "boop" };

            intro = Obj("IntroDialog").AddComponent<SmartPhoneAnimator>();
            intro.phone = phone;
            intro.phoneObjs = new[] { Obj("PhoneHand") };
            intro.startMenu = startMenu;
            intro.endObj = Obj("AfterIntro");
            intro.endObj.SetActive(false);
            intro.messages = new[]
            {
                new SmartPhoneUI.Message { sender = 0, text = "Where are you?" },
                new SmartPhoneUI.Message { sender = 1, text = "", image = new Sprite { name = "map" }, waitTime = 1 },
                new SmartPhoneUI.Message { sender = 0, text = "On my way.", waitTime = 0.5f, height = 50 },
            };
        });
        return intro;
    }

    [Fact]
    public void IntroDialogShowsThePhoneMessagesSavesThatItWasWatchedAndLoadsLevelOne()
    {
        Load(Scenes.MenuIndex);
        SmartPhoneAnimator intro = Intro();
        Engine.Step(100);
        Assert.False(intro.phone.activeSelf);
        Assert.True(GUIManager.instance.blackScreen.gameObject.activeSelf);
        Engine.Step(80);
        Assert.True(intro.phone.activeSelf && intro.phoneObjs[0].activeSelf);
        Assert.False(MainMenu.instance.menu.activeSelf || MainMenu.instance.skaterObjects[0].activeSelf);

        Engine.Step(140);
        SmartPhoneUI ui = SmartPhoneUI.instance;
        RectTransform first = ui.messages[0].instance.GetComponent<RectTransform>();
        Assert.Single(ui.messages);
        Assert.Equal("Where are you?", ui.messages[0].instance.textInst.text);
        Assert.Equal(new Vector3(200, 0, 0), first.localPosition);
        Engine.Step(40);
        SmartPhoneMessage picture = ui.messages[1].instance;
        Assert.Equal(2, ui.messages.Count);
        Assert.Equal("map", picture.image.sprite.name);
        Assert.False(picture.textInst.gameObject.activeSelf);
        Assert.Equal(-1, picture.transform.localScale.x);
        Assert.Equal(Color.blue, picture.GetComponent<Image>().color);
        Assert.Equal("boop", ui.audio.clip.name);
        Assert.Equal(120, first.localPosition.y, 3);
        Engine.Step(40);
        Assert.Equal(3, ui.messages.Count);
        Assert.Equal(180, first.localPosition.y, 3);
        Assert.True(ProgressContainer.Load(Application.persistentDataPath).stats.watchedDialog);

        Engine.Step(400);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void IntroDialogIsSkippedOnceWatchedAndEscapeEndsItEarly()
    {
        var saved = new ProgressContainer();
        saved.stats.watchedDialog = true;
        saved.Save(Application.persistentDataPath);
        Load(Scenes.MenuIndex);
        SmartPhoneAnimator intro = Intro();
        Engine.Step(5);
        Assert.False(intro.gameObject.activeSelf);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);

        intro = Intro(startMenu: false);
        intro.endAnim = false;
        Engine.Step(305);
        Assert.Single(SmartPhoneUI.instance.messages);
        Press(KeyCode.Escape);
        Assert.True(intro.endObj.activeSelf);
        Press(KeyCode.Mouse0);
        Assert.Equal(2, SmartPhoneUI.instance.messages.Count);
        Assert.Empty(Debug.errors);
    }

    static Transform Point(float x, float y) => Obj("Point", null, x, y).transform;

    [Fact]
    public void IslandCutScenePansTheCameraThroughItsPointsFrameByFrame()
    {
        Load(Scenes.Level1Index);
        CutScene_5_1 scene = null;
        Engine.Build(() =>
        {
            GameObject island = Obj("Island");
            island.AddComponent<Animator>();
            island.AddComponent<Island_5_1>();
            scene = Obj("CutScene").AddComponent<CutScene_5_1>();
            scene.points = new[] { Point(10, 2), Point(10, 12) };
            scene.speed = 20;
            scene.shakeSpeed = 10;
            scene.shakePower = 0.5f;
            GameObject prefabs = Obj("IslandPrefabs");
            prefabs.SetActive(false);
            scene.explosion = Obj("Explosion", prefabs.transform);
        });
        Engine.Step();
        scene.SendMessage("SpawnFinished");
        Assert.Equal(1, Object.FindObjectOfType<Island_5_1>().GetComponent<Animator>().GetInteger("state"));
        Assert.True(Hero.instance.blockMovement);
        Engine.Step(495);
        var cam = Camera.main.GetComponent<CameraController>();
        Assert.True(cam.lookAtPlayer);
        Engine.Step(10);
        Assert.False(cam.lookAtPlayer);
        Assert.Single(cam.shakes);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Vector3 start = cam.lookPoint;
        Assert.True(Vector3.Distance(start, scene.points[1].position) > 10);
        Engine.Step();
        Assert.Equal(20 * 0.02f, Vector3.Distance(start, cam.lookPoint), 3);
        Engine.Step(35);
        Assert.Equal(10, cam.lookPoint.x, 3);
        Assert.InRange(cam.lookPoint.y, 2.1f, 11.9f);
        Engine.Step(40);
        Assert.InRange(Vector3.Distance(scene.points[1].position, cam.lookPoint), 0, 0.001f);
        Assert.Equal(10, Camera.main.transform.position.x, 3);
        Assert.Empty(Debug.errors);
    }
}
