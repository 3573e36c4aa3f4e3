/*
 * Builds small cut-scene setups inside the loaded menu or level 1 scene and steps the engine frame
 * by frame. It checks dialogs, the phone intro, camera tours, boss and enemy scenes, location
 * captions, splashes, the back menu and the level end. Obj, UI, TextObj, Zone and Point create
 * bare objects, UI elements, trigger zones for the hero and waypoints, all inside Engine.Build
 * callbacks. Tests read the shared Hero.instance, GUIManager.instance and the main camera's
 * CameraController, and count frames at the 0.02 s step that the island pan test measures.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : World
{
    /// <summary>
    /// Sets position through transform.position, so x and y are world coordinates even when a
    /// parent is given. A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        GameObject g = Obj(name, parent);
        // The RectTransform is added before T, so the component sits on a UI-laid-out object.
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    static Text TextObj(string name, Transform parent) => UI<Text>(name, parent);

    // A trigger zone that activates its target and sends it DoBehaviour when the hero enters.
    static GameObject Zone(string name, float x, float width, GameObject target)
    {
        // The box is 6 tall, centred at height 2 and at x with the given width. A null target
        // leaves a bare trigger that callers add their own cut-scene component to.
        GameObject g = Obj(name, null, x, 2);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, 6);
        box.isTrigger = true;
        if (target) g.AddComponent<TriggerActivate>().target = target;
        return g;
    }


    [Fact]
    public void DialogToComeOutlastsEscapeThenShowsMessagesOnClicksAndEndFadesToCredits()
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
            scene.messages = new[]
            {
                new DialogCutScene.message { character = 1, text = "Who are you?" },
                new DialogCutScene.message { character = 2, text = "Your pet." },
                new DialogCutScene.message { character = 1, text = "Then follow me." },
            };
            // The dialog's end object is a fade that activates the credits after 0.5 s. The
            // credits start inactive with their text 10 units below, and the scene is triggered by
            // a 2-wide zone at x 5.
            var fade = Obj("FadeOut").AddComponent<BlackScreenShow>();
            fade.delay = 0.5f;
            scene.endObject = fade.gameObject;
            credits = fade.activate = Obj("Credits");
            creditsText = Obj("CreditsText", credits.transform, 0, -10);
            var roll = credits.AddComponent<Credits>();
            roll.speed = 5;
            roll.text = creditsText;
            credits.SetActive(false);
            Zone("DialogZone", 5, 2, scene.gameObject);
        });
        // Two Escape presses before the dialog starts must neither disable the scene nor bring up
        // the black screen.
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Assert.True(scene.gameObject.activeSelf);
        Assert.False(GUIManager.instance.blackScreen.gameObject.activeSelf);
        Click("GoRight");
        // The hero rides right for up to 200 frames until the zone opens the dialog panel, which
        // hides the HUD.
        for (int i = 0; i < 200 && !dialog.holder.activeSelf; i++) Engine.Step();
        Assert.True(dialog.holder.activeSelf);
        Assert.False(GUIManager.instance.HUD.activeSelf);
        // Each message fills its character's text and clears the other one, and each left click
        // advances. The click after the third message deactivates the scene and the panel and
        // restores the HUD.
        Assert.Equal(("Who are you?", ""), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.Equal(("", "Your pet."), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.Equal(("Then follow me.", ""), (dialog.char1Text.text, dialog.char2Text.text));
        Press(KeyCode.Mouse0);
        Assert.False(scene.gameObject.activeSelf);
        Assert.False(dialog.holder.activeSelf);
        Assert.True(GUIManager.instance.HUD.activeSelf);

        // The black screen is up within 30 frames of the dialog's end. The credits switch on only
        // within the next 50, after the fade's delay.
        Engine.Step(30);
        Assert.True(GUIManager.instance.blackScreen.gameObject.activeSelf);
        Assert.False(credits.activeSelf);
        Engine.Step(50);
        Assert.True(credits.activeSelf);
        // Twenty frames at speed 5 lift the text from -10 but keep it below 0. Re-enabling the
        // credits puts it back at -10, so the roll restarts each time they are shown.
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
            // The bubble template sits under an inactive parent, so it is inactive in the
            // hierarchy. Each shown message gets its own instance.
            var prefabs = Obj("PhonePrefabs");
            prefabs.SetActive(false);
            GameObject bubble = Obj("Bubble", prefabs.transform);
            bubble.AddComponent<RectTransform>();
            bubble.AddComponent<Image>();
            var message = bubble.AddComponent<SmartPhoneMessage>();
            message.textInst = TextObj("BubbleText", bubble.transform);
            message.image = UI<Image>("BubbleImage", bubble.transform);

            GameObject phone = Obj("Phone", GameObject.Find("Canvas").transform);
            var ui = phone.AddComponent<SmartPhoneUI>();
            ui.messagePrefab = bubble;
            ui.screen = UI<Image>("PhoneScreen", phone.transform);
            ui.screen.rectTransform.sizeDelta = new Vector2(400, 600);
            // The test below expects sender 1's picture bubble in this colour.
            ui.color2 = Color.blue;

            intro = Obj("IntroDialog").AddComponent<SmartPhoneAnimator>();
            intro.phone = phone;
            intro.phoneObjs = new[] { Obj("PhoneHand") };
            // Passed through so the skip test can build an intro with startMenu off.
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
    public void IntroDialogShowsMessagesSavesItWasWatchedAndLoadsLevelOne()
    {
        Load(Scenes.MenuIndex);
        SmartPhoneAnimator intro = Intro();
        // The first 100 frames fade to black with the phone hidden. By frame 180 the phone and its
        // hand are shown and the menu and skater objects are hidden.
        Engine.Step(100);
        Assert.False(intro.phone.activeSelf);
        Assert.True(GUIManager.instance.blackScreen.gameObject.activeSelf);
        Engine.Step(80);
        Assert.True(intro.phone.activeSelf && intro.phoneObjs[0].activeSelf);
        Assert.False(MainMenu.instance.menu.activeSelf || MainMenu.instance.skaterObjects[0].activeSelf);

        // At frame 320 only the first message exists, at local position (200, 0, 0).
        Engine.Step(140);
        SmartPhoneUI ui = SmartPhoneUI.instance;
        RectTransform first = ui.messages[0].instance.GetComponent<RectTransform>();
        Assert.Single(ui.messages);
        Assert.Equal("Where are you?", ui.messages[0].instance.textInst.text);
        Assert.Equal(new Vector3(200, 0, 0), first.localPosition);
        // Forty frames later sender 1's picture appears mirrored with x scale -1 and tinted with
        // color2, and the first bubble has moved up to y 120. After the third message it is at
        // 180, so older bubbles climb as new ones arrive.
        Engine.Step(40);
        SmartPhoneMessage picture = ui.messages[1].instance;
        Assert.Equal("map", picture.image.sprite.name);
        Assert.Equal(-1, picture.transform.localScale.x);
        Assert.Equal(Color.blue, picture.GetComponent<Image>().color);
        Assert.Equal(120, first.localPosition.y, 3);
        Engine.Step(40);
        Assert.Equal(3, ui.messages.Count);
        Assert.Equal(180, first.localPosition.y, 3);
        // The watched flag is on disk once all three messages are shown, and 400 frames later the
        // intro has loaded level 1.
        Assert.True(ProgressContainer.Load(Application.persistentDataPath).stats.watchedDialog);

        Engine.Step(400);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void IntroDialogSkippedOnceWatchedEscapeEndsIt()
    {
        // With the watched flag already saved, an intro set to return to the menu deactivates
        // itself and level 1 loads within 5 frames.
        var saved = new ProgressContainer();
        saved.stats.watchedDialog = true;
        saved.Save(Application.persistentDataPath);
        Load(Scenes.MenuIndex);
        SmartPhoneAnimator intro = Intro();
        Engine.Step(5);
        Assert.False(intro.gameObject.activeSelf);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);

        // With startMenu off and endAnim cleared, the intro is not skipped. After 305 frames one
        // message shows, Escape activates the end object, and a click still adds the next message.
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
    public void IslandCutScenePansFrameByFrame()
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
        // SpawnFinished starts the scene: the island animator's state becomes 1 and the hero is
        // blocked.
        scene.SendMessage("SpawnFinished");
        Assert.Equal(1, Object.FindObjectOfType<Island_5_1>().GetComponent<Animator>().GetInteger("state"));
        Assert.True(Hero.instance.blockMovement);
        // The camera still follows the player at frame 495. Within 10 more frames it switches to
        // the scene's look point, 0.5 to 2 units below its last y, with one shake queued and an
        // explosion spawned.
        Engine.Step(495);
        var cam = Camera.main.GetComponent<CameraController>();
        Assert.True(cam.lookAtPlayer);
        float y = Camera.main.transform.position.y;
        Engine.Step(10);
        Assert.False(cam.lookAtPlayer);
        Assert.InRange(y - cam.lookPoint.y, 0.5f, 2);
        Assert.Single(cam.shakes);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // One frame moves the look point speed times step, 20 × 0.02 = 0.4 units. The pan reaches
        // x 10 within 35 frames and point (10, 12) within 40 more, with the camera centred on x
        // 10.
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

    [Fact]
    public void CameraToursHoldTheHeroThenGiveTheCameraBack()
    {
        Load(Scenes.Level1Index);
        CutScene_Points tour = null;
        Text caption = null;
        Engine.Build(() =>
        {
            caption = TextObj("Caption", GameObject.Find("Canvas").transform);
            caption.text = "Wolf!";
            caption.gameObject.AddComponent<TextTypeAnimation>().typeDelay = 0.04f;
            tour = Obj("Tour").AddComponent<CutScene_Points>();
            // With onStart off, the tour waits for TourZone at x 0 to trigger it. It pans at speed
            // 40 and pauses 0.2 s, 10 frames, near x 10, so 10 to 14 samples there are expected
            // before the look point peaks near x 20.
            tour.onStart = false;
            tour.points = new[] { Point(10, 5), Point(20, 5) };
            tour.speed = 40;
            tour.waitTime = 0.2f;
            tour.activate = caption.gameObject;
            Zone("TourZone", 0, 4, tour.gameObject);
        });
        var cam = Camera.main.GetComponent<CameraController>();
        var xs = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 45; i++)
        {
            Engine.Step();
            xs.Add(cam.lookPoint.x);
            // From the fourth frame on, the hero must stay blocked while the tour runs.
            if (i > 2) Assert.True(Hero.instance.blockMovement);
        }
        Assert.InRange(xs.Count(x => Mathf.Abs(x - 10) < 0.5f), 10, 14);
        Assert.InRange(xs.Max(), 19.5f, 20);
        // Ten frames later the tour object is off, the camera follows the player and the hero can
        // move. The caption is still typing at 0.04 s a letter, and 15 frames on, all five letters
        // of Wolf! show.
        Engine.Step(10);
        Assert.False(tour.gameObject.activeSelf);
        Assert.True(cam.lookAtPlayer);
        Assert.False(Hero.instance.blockMovement);
        Assert.True(caption.text.Length < 5);
        Engine.Step(15);
        Assert.Equal("Wolf!", caption.text);

        Engine.Build(() =>
        {
            // The wolf scene starts on its own once built. Its look point peaks between x 23 and
            // 24 and holds there for 24 to 27 frames, about the 0.5 s wait of 25 frames, before
            // the camera returns to the player.
            var wolf = Obj("WolfCutScene", null, 30, 1).AddComponent<CutScene_Boss_Wolf>();
            wolf.offset = new Vector3(0, 2, 0);
            wolf.waitTime = 0.5f;
            wolf.camSpeed = 40;
        });
        xs.Clear();
        for (int i = 0; i < 80; i++)
        {
            Engine.Step();
            xs.Add(cam.lookPoint.x);
            if (i < 60) Assert.True(Hero.instance.blockMovement);
        }
        Assert.InRange(xs.Max(), 23, 24);
        Assert.InRange(xs.Count(x => x == xs.Max()), 24, 27);
        Assert.True(cam.lookAtPlayer);
        Assert.False(Hero.instance.blockMovement);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void WagonSlidesInUnderAPanTheTrickWalksTheHeroAndItsEndTriggerDropsTheBoss()
    {
        Load(Scenes.Level1Index);
        CutScene_1_5_1 wagonScene = null;
        Wagon wagon = null;
        Engine.Build(() =>
        {
            // The zone at x 0 starts the scene with the hero inside. The wagon is pulled back
            // startWagonOffset, 6 units, from x 20 to about 14 and slides back to 20 within 40
            // frames while the camera pans 10 to 16 units.
            wagon = Obj("Wagon", null, 20, 1).AddComponent<Wagon>();
            wagon.speed = 1;
            wagon.l = 0.5f;
            GameObject zone = Zone("WagonScene", 0, 4, null);
            wagonScene = zone.AddComponent<CutScene_1_5_1>();
            wagonScene.wagon = wagon.gameObject;
            wagonScene.startWagonOffset = 6;
            wagonScene.points = new[] { Point(-5, 1), Point(-10, 1), Point(0, 1), Point(5, 4), Point(10, 1) };
        });
        Transform cam = Camera.main.transform;
        float camStart = 0, camFar = 0;
        Engine.Step(5);
        Assert.True(Hero.instance.cutScene);
        Assert.False(wagon.enabled);
        Assert.InRange(wagon.transform.position.x, 14, 15);
        camStart = cam.position.x;
        Engine.Step(40);
        camFar = cam.position.x;
        Assert.Equal(20, wagon.transform.position.x);
        Assert.InRange(camFar - camStart, 10, 16);
        Engine.Step(80);
        // After 125 frames the camera is back at x 0. The hero, free again, holds the scene as its
        // interaction object, so Hit starts the trick.
        Assert.Equal(0, cam.position.x, 0);
        Assert.False(Hero.instance.cutScene);
        Assert.Same(wagonScene.gameObject, Hero.instance.interactionObject);

        Click("Hit");
        Engine.Step();
        // The trick makes the hero kinematic under cut-scene control. After 200 frames it has
        // landed at x 9 to 10, near the last point at x 10, with physics back on.
        Assert.True(Hero.instance.cutScene && Hero.instance.rigidbody2D.isKinematic);
        Engine.Step(200);
        Assert.True(Hero.instance.grounded);
        Assert.InRange(Hero.instance.transform.position.x, 9, 10);
        Assert.False(Hero.instance.cutScene || Hero.instance.rigidbody2D.isKinematic);

        GameObject boss = null, rails = null;
        Engine.Build(() =>
        {
            var ui = Obj("BossUI").AddComponent<BossUI>();
            ui.canvas = Obj("BossCanvas", ui.transform);
            ui.hpBar = UI<Image>("BossHP", ui.canvas.transform);
            ui.icon = Obj("BossIcon", ui.canvas.transform).AddComponent<Image>();
            boss = Obj("Boss", null, 30, 10);
            boss.AddComponent<Rigidbody2D>().isKinematic = true;
            var fight = boss.AddComponent<Boss_1_5>();
            fight.animator = boss.AddComponent<Animator>();
            fight.health = 100;
            // The fall zone is centred on the hero's current x, so the hero is already inside it
            // when it is built.
            var fall = Zone("BossFall", Hero.instance.transform.position.x, 4, null).AddComponent<CutScene_1_5_2>();
            rails = fall.rails = Obj("Rails");
            GameObject prefabs = Obj("BossPrefabs");
            prefabs.SetActive(false);
            fall.soulsEffect = Obj("Souls", prefabs.transform);
            fall.bossDieEffect = Obj("BossBlast", prefabs.transform);
        });
        // Within 121 frames the rails are destroyed and the boss falls with the camera tracking
        // its y. After 250 more the boss is gone and the souls effect sits near y -420.6. The
        // level-end flag is set only after another 450.
        Engine.Step(121);
        Assert.True(Hero.instance.cutScene);
        Assert.False(rails);
        Assert.InRange(boss.transform.position.y, -400, 9);
        Assert.Equal(boss.transform.position.y, cam.position.y, 3);
        Engine.Step(250);
        Assert.False(boss);
        Assert.Equal(-420.6f, GameObject.Find("Souls(Clone)").transform.position.y, 1);
        Assert.NotNull(GameObject.Find("BossBlast(Clone)"));
        Assert.False(GUIManager.instance.ended);
        Engine.Step(450);
        Assert.True(GUIManager.instance.ended);
        Assert.False(Hero.instance.cutScene);
        Assert.True(cam.GetComponent<CameraController>().enabled);
        Assert.Empty(Debug.errors);
    }

    static Enemy Foe(string name, float x)
    {
        // A kinematic enemy with 3 health, standing at height 1.5, with a spot radius of 15.
        GameObject g = Obj(name, null, x, 1.5f);
        g.AddComponent<Rigidbody2D>().isKinematic = true;
        g.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 3);
        var enemy = g.AddComponent<Enemy>();
        enemy.animator = g.AddComponent<Animator>();
        enemy.health = 3;
        enemy.spotRadius = 15;
        return enemy;
    }

    [Fact]
    public void EnemyCutScenesWakeWalkAndEndTheLevel()
    {
        Load(Scenes.Level1Index);
        CutScene_4_2 ambush = null;
        TombStoneTrigger tomb = null;
        CutScene_enemy_MoveTo walker = null;
        Engine.Build(() =>
        {
            ambush = Obj("Ambush").AddComponent<CutScene_4_2>();
            ambush.enemy1 = Foe("Ambusher1", 6);
            ambush.enemy2 = Foe("Ambusher2", -6);
            ambush.showBlackScreenTime = 1;
            tomb = Obj("Tomb").AddComponent<TombStoneTrigger>();
            tomb.targets = new[] { Foe("Sleeper", -30), Foe("Sleeper2", -35) };
            tomb.targets[0].use_tombstone_trigger = true;
            walker = Obj("Walker", null, -20, 1).AddComponent<CutScene_enemy_MoveTo>();
            Obj("WalkerBody", walker.transform).AddComponent<Animator>();
            walker.speed = 5;
            walker.target = Point(-25, 3);
        });
        Engine.Step();
        // At start the ambush enemies are hidden and the sleepers have not spotted the hero.
        // DoBehaviour on the tomb wakes both targets, including the one whose
        // use_tombstone_trigger was left unset.
        Assert.False(ambush.enemy1.gameObject.activeSelf || ambush.enemy2.gameObject.activeSelf);
        Assert.False(tomb.targets[0].heroSpotted);
        tomb.gameObject.SendMessage("DoBehaviour");
        Assert.True(tomb.targets[0].heroSpotted && tomb.targets[1].heroSpotted);

        // The walker covers 5 units from x -20 to -25 at speed 5, about 1 s or 50 frames. Its
        // child animator's Speed reads 1 while walking and 0 once it stops between -25 and -24.5.
        walker.active = true;
        Engine.Step();
        Animator body = walker.transform.GetChild(0).GetComponent<Animator>();
        Assert.Equal(1, body.GetFloat("Speed"));
        Engine.Step(50);
        Assert.False(walker.active);
        Assert.Equal(0, body.GetFloat("Speed"));
        Assert.InRange(walker.transform.position.x, -25, -24.5f);

        // Triggering the ambush shows both enemies, sets the hero's animator state to 14 and
        // blocks the hero. The end screen appears between frames 45 and 55, around the one-second
        // black-screen time.
        ambush.SendMessage("DoBehaviour");
        Assert.True(ambush.enemy1.gameObject.activeSelf && ambush.enemy2.gameObject.activeSelf);
        Assert.Equal(14, Hero.instance.anim.GetInteger("state"));
        Assert.True(Hero.instance.blockMovement);
        Engine.Step(45);
        Assert.False(GUIManager.instance.EndGUI.activeSelf);
        Engine.Step(10);
        Assert.True(GUIManager.instance.EndGUI.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void LocationCaptionTypesAndGoesAndSaveScreenBlinks()
    {
        Load(Scenes.Level1Index);
        LocationGUIMessage caption = null;
        SaveZone_ScreenAnimation save = null;
        GameObject holder = null;
        Engine.Build(() =>
        {
            // The zone at x 0 shows the caption at once. Within 10 frames it is moved under the
            // HUD's parent with its panel opaque, and 10 frames later Old Town is fully typed.
            var show = Obj("ShowLocation").AddComponent<ShowLocMessage>();
            holder = Obj("LocationCanvas");
            caption = Obj("Location", holder.transform).AddComponent<LocationGUIMessage>();
            caption.gameObject.AddComponent<AudioSource>();
            caption.canvas = holder;
            caption.panel = UI<Image>("LocationPanel", caption.transform);
            caption.textInst = TextObj("LocationText", caption.transform);
            caption.text = "Old Town";
            caption.panelAlphaSpeed = caption.textlAlphaSpeed = 10;
            caption.typeDelay = 0.02f;
            caption.wait = 0.2f;
            caption.effect = Obj("Leaves", caption.transform).AddComponent<ParticleSystem>();
            show.message = caption.gameObject;
            Zone("LocationZone", 0, 4, show.gameObject);
            save = Obj("SaveScreen").AddComponent<SaveZone_ScreenAnimation>();
            save.sprites = new[] { Obj("Floppy", save.transform) };
            save.ticks = new[] { new SaveZone_ScreenAnimation.Tick { duration = 0.1f, waitTime = 0.1f } };
        });
        Assert.False(save.sprites[0].activeSelf);
        Engine.Step(10);
        Assert.Same(GUIManager.instance.HUD.transform.parent, caption.transform.parent);
        Assert.Equal(1, caption.panel.color.a);
        Engine.Step(10);
        Assert.Equal("Old Town", caption.textInst.text);
        Assert.Equal(9, caption.GetComponent<AudioSource>().oneShots.Count);
        // Thirty frames later the caption and its canvas are both destroyed.
        Engine.Step(30);
        Assert.False(caption);
        Assert.False(holder);

        // The single tick shows the sprite for 0.1 s and hides it for 0.1 s, 5 frames each, so it
        // is off by frame 7 and on again 6 frames later.
        save.SendMessage("DoBehaviour");
        Assert.True(save.sprites[0].activeSelf);
        Engine.Step(7);
        Assert.False(save.sprites[0].activeSelf);
        Engine.Step(6);
        Assert.True(save.sprites[0].activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SplashesPlayOnceIntroFadesBackKeysLeave()
    {
        Load(Scenes.Level1Index);
        // The flag is static, so its value carries across tests in one process and is reset first.
        Menu_BRATAVIA.watchedBRATAVIA = false;
        Menu_BRATAVIA splash = null;
        Intro intro = null;
        GameObject settings = null, back = null;
        Engine.Build(() =>
        {
            splash = Obj("Splash").AddComponent<Menu_BRATAVIA>();
            splash.bg = UI<Image>("SplashBack", splash.transform);
            splash.bratavia = TextObj("SplashText", splash.transform);
            splash.startWaitTime = splash.bratavia_Time = 0.2f;
            splash.appearSpeed = splash.disapearSpeed = 5;
            intro = Obj("Intro").AddComponent<Intro>();
            intro.text = TextObj("IntroText", intro.transform);
            intro.background = UI<Image>("IntroBack", intro.transform);
            var menu = (settings = Obj("Settings")).AddComponent<BackMenu>();
            menu.backGO = back = Obj("GameMenu");
            back.SetActive(false);
            menu.pause = true;
        });
        // The splash fades in and out at speed 5 with 0.2 s waits, then deactivates itself and
        // sets the flag. The intro text then fades while the hero is blocked, and both the intro
        // and the block are gone after 250 more frames.
        intro.SendMessage("DoBehaviour");
        Engine.Step(20);
        Assert.Equal(1, splash.bratavia.color.a);
        Assert.Equal(1, splash.bg.color.a);
        Assert.True(Hero.instance.blockMovement);
        Engine.Step(30);
        Assert.False(splash.gameObject.activeSelf);
        Assert.True(Menu_BRATAVIA.watchedBRATAVIA);
        Engine.Step(25);
        Assert.InRange(intro.text.color.a, 0.3f, 0.95f);
        Engine.Step(250);
        Assert.False(intro);
        Assert.False(Hero.instance.blockMovement);

        GameObject menuRoot = Obj("MenuRoot"), gameRoot = Obj("GameRoot");
        // Builds a fresh start movie on each call. With the flag set it deactivates at once and
        // leaves both roots on. With the flag cleared it hides both roots, runs about 100 frames,
        // then restores them and sets the flag.
        StartMovie Movie()
        {
            StartMovie movie = null;
            Engine.Build(() =>
            {
                movie = Obj("Movie").AddComponent<StartMovie>();
                movie.menu = menuRoot;
                movie.game = gameRoot;
            });
            return movie;
        }
        Assert.False(Movie().gameObject.activeSelf);
        Assert.True(menuRoot.activeSelf && gameRoot.activeSelf);
        Menu_BRATAVIA.watchedBRATAVIA = false;
        StartMovie logo = Movie();
        Assert.False(menuRoot.activeSelf || gameRoot.activeSelf);
        Engine.Step(101);
        Assert.False(logo.gameObject.activeSelf);
        Assert.True(menuRoot.activeSelf && gameRoot.activeSelf && Menu_BRATAVIA.watchedBRATAVIA);

        // Escape opens the back menu's target, hides the settings object and pauses the game. A
        // BackExit built afterwards asks the engine to quit within one frame.
        Press(KeyCode.Escape);
        Assert.True(back.activeSelf);
        Assert.False(settings.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Engine.Build(() => Obj("Exit").AddComponent<BackExit>());
        Engine.Step();
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void LevelEndOpensTheTearPansAndFadesOut()
    {
        Load(Scenes.Level1Index);
        EndLevel_2_5 end = null;
        Tear tear = null;
        Engine.Build(() =>
        {
            tear = Obj("Tear", null, 30, 5).AddComponent<MeshRenderer>().gameObject.AddComponent<Tear>();
            tear.cam = Obj("TearCamera").AddComponent<Camera>();
            tear.overlay = Obj("Overlay");
            tear.cracks = Obj("Cracks");
            // The zone at x 0 fires with the hero inside: the tear shows its overlay but not its
            // cracks. The camera reaches the look point at x 20 within 65 frames, audio starts by
            // frame 95, and the level ends by frame 205 with black-screen alpha above 1 and the
            // train past x 500.
            end = Zone("LevelEnd", 0, 4, null).AddComponent<EndLevel_2_5>();
            end.gameObject.AddComponent<AudioSource>();
            end.tear = tear;
            end.train = Obj("Train", null, 0, 1);
            end.trainSpeed = 400;
            end.LookPoint = Point(20, 8);
            end.blackScreen = Obj("Black").AddComponent<MeshRenderer>();
        });
        Engine.Step(5);
        Assert.True(tear.renderer.enabled && tear.overlay.activeSelf && !tear.cracks.activeSelf);
        Assert.True(Hero.instance.blockMovement);
        Engine.Step(60);
        Assert.InRange(Camera.main.transform.position.x, 19, 20.01f);
        Assert.False(end.audio.isPlaying);
        Engine.Step(30);
        Assert.True(end.audio.isPlaying);
        Assert.False(GUIManager.instance.ended);
        Engine.Step(110);
        Assert.True(GUIManager.instance.ended);
        Assert.True(end.blackScreen.material.color.a > 1);
        Assert.True(end.train.transform.position.x > 500);
        Assert.Empty(Debug.errors);
    }
}
