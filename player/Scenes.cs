// The scenes the player registers, built in code from the game's own components the way the
// scene files would hold them: the menu (index 0), the loading screen and one small level (index 1).
// Prefabs are kept under an inactive "Prefabs" object, so they do not run until instantiated.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Build indices the scenes are added under; Program loads MenuIndex first, and the second
    /// level takes Level1Index + 1, that is 2, which stays clear of LoadingIndex 100.
    /// </summary>
    public const int MenuIndex = 0, Level1Index = 1, LoadingIndex = 100;
    /// <summary>
    /// The layer number the ground object is put on; BuildHero turns it into the mask 1 &lt;&lt; 8
    /// = 256, which selects that one layer and no other.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Register()
    {
        // Names layer 8 "Ground" before any scene is built, so a lookup of that name matches the
        // layer the ground object carries.
        LayerMask.layers["Ground"] = GroundLayer;
        Engine.AddScene(MenuIndex, "Test", BuildMenu);
        Engine.AddScene(LoadingIndex, "loading_screen", BuildLoading);
        Engine.AddScene(Level1Index, "level_1", BuildLevel1);
        // Scene 2 runs the same builder, so it holds the same objects as level_1 and differs only
        // in its index and name.
        Engine.AddScene(Level1Index + 1, "level_2", BuildLevel1); // the next level, for NextLevel and Level2
    }

    // ---- helpers ----

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        // Set after parenting. With active true, an object under an inactive parent, as every
        // prefab under "Prefabs" is, still stays inactive in the hierarchy. With active false, it
        // stays inactive whatever its parent.
        g.SetActive(active);
        return g;
    }

    static GameObject Obj(string name, Transform parent, Vector3 position)
    {
        GameObject g = Obj(name, parent);
        // A world position, set once the parent is attached; EnemyBody is given its enemy's own
        // position, so the child sits exactly on its parent.
        g.transform.position = position;
        return g;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<RectTransform>();
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        // A null onClick leaves the button without a listener; the level locks pass null and add
        // theirs afterwards, because their listener needs the button's own object.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Text MakeText(string name, Transform parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<RectTransform>();
        return g.AddComponent<Text>();
    }

    static Image MakeImage(string name, Transform parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<RectTransform>();
        return g.AddComponent<Image>();
    }

    /// <summary>A shop panel's group of level icons, as its code counts them from the children.</summary>
    static GameObject IconGroup(string name, Transform parent, int icons)
    {
        GameObject group = Obj(name, parent);
        // Children are named Icon0 to Icon(icons - 1) and carry nothing but their place; BuildGui
        // asks for 6 per stat, 3 per skill and 5 for the skates.
        for (int k = 0; k < icons; k++) Obj("Icon" + k, group.transform);
        return group;
    }

    static Slider MakeSlider(string name, Transform parent, UnityAction onChange)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<RectTransform>();
        var s = g.AddComponent<Slider>();
        // The slider's new value is dropped, since the AudioManager callbacks take no argument.
        s.onValueChanged.AddListener(v => onChange());
        return s;
    }

    static T Trigger<T>(string name, Vector3 position, Vector2 size, Transform parent = null) where T : Component
    {
        GameObject g = Obj(name, parent, position);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        // The collider is added first and T is returned, so a caller sets T's fields right after,
        // as with the coin's pickUpEffect or the skate pickup's id.
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Assets made here carry a name and nothing else: no samples and no image.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Sprite(string name) => new Sprite { name = name };

    static Camera MainCamera(Vector3 position)
    {
        GameObject g = Obj("Main Camera", null, position);
        // Each scene builds its own camera, because a scene load destroys every root object that
        // is not kept, the previous camera among them.
        g.tag = "MainCamera";
        g.AddComponent<AudioListener>();
        return g.AddComponent<Camera>();
    }

    /// <summary>
    /// Program.Click builds its pointer event from EventSystem.current, so each scene with buttons
    /// makes one; the loading screen, which has no buttons, makes none.
    /// </summary>
    static void EventSystemObject() => Obj("EventSystem").AddComponent<EventSystem>();

    static GameObject GameObjectWithGame(out Game game)
    {
        GameObject g = Obj("Game");
        // Fields set right after AddComponent are in place before the component's Awake. A scene
        // is built inside Engine.Build, which calls Awake only once the builder has returned.
        game = g.AddComponent<Game>();
        game.ads = true;
        game.loadingScreen = Obj("LoadingScreen", g.transform);
        return g;
    }

    // ---- the menu ----

    static void BuildMenu()
    {
        MainCamera(new Vector3(0, 0, -10));
        EventSystemObject();
        GameObjectWithGame(out Game game);

        GameObject music = Obj("main_audio");
        var musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = Clip("menu_music");
        musicSource.loop = true;

        Transform canvas = Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        // Built inactive, so MainMenu's Awake, OnEnable and Start wait until the object is
        // activated. Menu and its buttons, though active themselves, are inactive in the hierarchy
        // until then, so a click command cannot find Play before that.
        GameObject menuRoot = Obj("MainMenu", canvas, false);
        var mainMenu = menuRoot.AddComponent<MainMenu>();
        menuRoot.AddComponent<AudioSource>();
        mainMenu.loadLevelSound = Clip("load_level");
        mainMenu.menu = Obj("Menu", menuRoot.transform);
        mainMenu.levelSelection = Obj("LevelSelection", menuRoot.transform, false);
        mainMenu.startNewGame = Obj("NewGameScreen", menuRoot.transform, false);
        mainMenu.skaterObjects = new[] { Obj("Skater", menuRoot.transform) };

        MakeButton("Play", mainMenu.menu.transform, mainMenu.PlayClick);
        MakeButton("NoAds", mainMenu.menu.transform, game.OpenNoAdsStore);
        MakeButton("OtherGames", mainMenu.menu.transform, game.OpenCriterionSite);
        MakeButton("Exit", mainMenu.menu.transform, game.Exit);
        GameObject store = Obj("Store");
        store.AddComponent<AdsInitiator>();
        // The store controller is added to the Store object and its purchase method is bound in
        // the same step; AdsInitiator shares that object.
        MakeButton("BuyNoAds", mainMenu.menu.transform, store.AddComponent<Soomla.Store.Example.NORRATEC_StoreController>().BuyNoAdsItem);
        // The two new-game buttons differ only in the flag passed: false for NewGame, true for
        // NewGameHardcore.
        MakeButton("NewGame", mainMenu.startNewGame.transform, () => mainMenu.NewGame(false));
        MakeButton("NewGameHardcore", mainMenu.startNewGame.transform, () => mainMenu.NewGame(true));

        // Level buttons: id is the scene index less one; the open lock is tapped away to open it.
        for (int i = 0; i < 2; i++)
        {
            // A fresh copy is made on each pass, because a C# for loop shares one i across passes:
            // a lambda that read i would see 2 after the loop for both buttons. Pass 0 gives scene
            // 1, button "Level1" and id 0; pass 1 gives scene 2, which is level_2.
            int scene = i + 1;
            Button b = MakeButton("Level" + scene, mainMenu.levelSelection.transform, () => mainMenu.LoadLevel(scene));
            var lb = b.gameObject.AddComponent<LevelButton>();
            lb.id = i;
            lb.lockGO = Obj("Level" + scene + "Locked", b.transform);
            GameObject open = MakeButton("Level" + scene + "Lock", b.transform, null).gameObject;
            // The lock button hides its own object when clicked; open is likewise a per-pass
            // local, so each lock hides only itself.
            open.GetComponent<Button>().onClick.AddListener(() => open.SetActive(false));
            lb.lockGOopen = open;
            Obj("completed_locker", b.transform, false);
        }

        GameObject guiObject = Obj("GUI", canvas);
        var gui = guiObject.AddComponent<GUIManager>();
        gui.mainMenu = menuRoot;
        // In the menu the HUD is an empty, inactive object; only the level builds one with
        // content.
        gui.HUD = Obj("HUD", canvas, false);
        gui.blackScreen = MakeImage("BlackScreen", canvas);

        GameObject audioObject = Obj("AudioManager");
        var audioManager = audioObject.AddComponent<AudioManager>();
        audioManager.music = musicSource;
        // The volume sliders and mute buttons are placed under Menu, so they are shown and hidden
        // with it.
        Transform settings = mainMenu.menu.transform;
        audioManager.sliderSFXMenu = MakeSlider("SoundVolume", settings, audioManager.SetVolumesMenu);
        audioManager.sliderMusicMenu = MakeSlider("MusicVolume", settings, audioManager.SetMusicVolumeMenu);
        GameObject mute = Obj("MuteButton", settings);
        var muteButton = mute.AddComponent<MuteButton>();
        // The mute component's on and off fields are the two buttons whose clicks call its own
        // Mute and UnMute.
        muteButton.on = MakeButton("Mute", mute.transform, muteButton.Mute).gameObject;
        muteButton.off = MakeButton("UnMute", mute.transform, muteButton.UnMute).gameObject;
    }

    // ---- the loading screen ----

    static void BuildLoading()
    {
        MainCamera(new Vector3(0, 0, -10));
        // The loading screen's Canvas object has no Canvas component, unlike the menu's and the
        // level's; it holds just the text.
        MakeText("Loading", Obj("Canvas").transform).text = "Loading...";
    }

    // ---- level 1 ----

    static void BuildLevel1()
    {
        // Prefabs is a root object, so a scene load destroys it with the rest of the level.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        // Active by its own flag, so a copy made by Instantiate, which keeps that flag and has no
        // inactive parent, is live at once.
        GameObject floatingText = MakeText("FloatingText", prefabs).gameObject;
        floatingText.AddComponent<FloatingText>().time = 1f;
        GameObject shake = Obj("CameraShakeEffect", prefabs);
        shake.AddComponent<CameraShakeEffect>();
        // One bare object serves as the coin's pickUpEffect and as the hero's hit and crit
        // effects.
        GameObject effect = Obj("Effect", prefabs);

        EventSystemObject();
        GameObjectWithGame(out Game game);
        // There are two stages; the checkpoint below is made a child of Stage1 and given stage 1,
        // so its index into stages and its parent agree.
        game.stages = new[] { Obj("Stage0"), Obj("Stage1") };

        GameObject ground = Obj("Ground", null, new Vector3(50, -1, 0));
        ground.layer = GroundLayer;
        // Centred at (50, -1) and 200 by 2, the ground spans x from -50 to 150 with its top at y
        // 0. The hero, coin, skate, checkpoint, enemy and level end, at x 0 to 80, all lie over
        // it, and DeathZone at y -20 lies below it.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 2);

        Hero hero = BuildHero(effect);

        Camera camera = MainCamera(new Vector3(0, 2, -10));
        camera.gameObject.AddComponent<CameraController>().offset = new Vector3(0, 2, 0);
        camera.gameObject.AddComponent<CameraShake>().shakePrefab = shake;

        Obj("BattleSystem").AddComponent<BattleSystem>();
        Obj("ScoreManager").AddComponent<ScoreManager>();

        GameObject coin = Trigger<UpMonet>("Coin", new Vector3(10, 1, 0), new Vector2(1, 1)).gameObject;
        coin.GetComponent<UpMonet>().pickUpEffect = effect;
        // Same component as the coin, told apart only by id 9 and by having no pickUpEffect.
        Trigger<UpMonet>("Skate", new Vector3(14, 1, 0), new Vector2(1, 1)).id = 9;
        // Placed at world x 20 once parented to Stage1, since Trigger sets the position after the
        // parent.
        Checkpoint checkpoint = Trigger<Checkpoint>("Checkpoint", new Vector3(20, 1, 0), new Vector2(2, 4), game.stages[1].transform);
        checkpoint.stage = 1;
        checkpoint.gameObject.AddComponent<AudioSource>().clip = Clip("checkpoint");
        Trigger<LevelCombleteZone>("LevelEnd", new Vector3(80, 1, 0), new Vector2(2, 10));
        Trigger<Death_Zone>("DeathZone", new Vector3(50, -20, 0), new Vector2(300, 2));
        BuildEnemy(new Vector3(40, 1.5f, 0));
        BuildGui(game, floatingText);
    }

    static Hero BuildHero(GameObject effect)
    {
        GameObject g = Obj("Hero", null, new Vector3(0, 2, 0));
        var body = g.AddComponent<Rigidbody2D>();
        body.gravityScale = 3;
        // Starting at y 2 with a radius-1 circle, the hero's bottom is at y 1, one unit above the
        // ground's top at y 0.
        g.AddComponent<CircleCollider2D>().radius = 1;
        g.AddComponent<AudioSource>();
        var hero = g.AddComponent<Hero>();
        hero.anim = g.AddComponent<Animator>();
        // 1 << 8 = 256, so only the Ground layer counts for this mask.
        hero.groundedMask = 1 << GroundLayer;
        hero.onSkate = true;
        hero.speed = 10; hero.jumpforce = 20; hero.jump2force = 15; hero.jumpWallforce = 10; hero.jumpForceLegs = 18;
        hero.acceleration = 20; hero.maxSpeed = 12; hero.legsSpeed = 8; hero.speedMod = 1; hero.charLenght = 0.5f;
        hero.hitRate = 0.3f; hero.totalAttacks = 4; hero.skateTrickRadius = 5; hero.maxVerticalJumps = 1;
        hero.hitEnergy = 2; hero.demonCallCost = 5; hero.demonHoldTime = 1; hero.blockMod = 0.5f;
        // Health, strength and critical chance have six entries each, as many as each stat's
        // levelUpCosts and the six shop icons per stat in BuildGui; fireKickLevels has four.
        hero.maxHealthLevels = new[] { 10, 12, 14, 16, 18, 20 };
        hero.strenghtLevels = new[] { new Vector2(1, 2), new Vector2(2, 3), new Vector2(3, 4), new Vector2(4, 5), new Vector2(5, 6), new Vector2(6, 7) };
        hero.criticalChanceLevels = new[] { 5, 10, 15, 20, 25, 30 };
        hero.fireKickLevels = new[] { new Vector2(2, 3), new Vector2(3, 4), new Vector2(4, 5), new Vector2(5, 6) };
        hero.sounds = new AudioClip[12];
        // Twelve clips named hero_sound_0 to hero_sound_11, one for each slot.
        for (int i = 0; i < hero.sounds.Length; i++) hero.sounds[i] = Clip("hero_sound_" + i);
        hero.hitEffect = effect; hero.critEffect = effect; hero.useGroundVelocity = true;
        // ClipEvents finds its Animator with GetComponent in Awake, so the Animator must be on
        // this same object, as added above. Its messages reach the Hero through SendMessage on
        // this object.
        g.AddComponent<ClipEvents>().events = HeroClips();

        var stats = g.AddComponent<HeroStats>();
        stats.maxEnergy = 10;
        stats.soundMonets = 5;
        stats.abillities = new HeroStats.Abillity[3];
        for (int i = 0; i < 3; i++)
            stats.abillities[i] = new HeroStats.Abillity { name = "skill" + i, id = i, levelUpSkate = new[] { 1 + i, 10, 20, 30 } };
        stats.stats = new HeroStats.stat[3];
        string[] names = { "health", "strength", "critical" };
        // Each stat gets six level-up costs, all 0, the five coinsPerLevel values 1 to 5, and
        // empty props arrays.
        for (int i = 0; i < 3; i++)
            stats.stats[i] = new HeroStats.stat
            {
                name = names[i], levelUpCosts = new int[6], coinsPerLevel = new[] { 1, 2, 3, 4, 5 },
                props = new HeroStats.stat.Props { stats1 = new string[0], stats2 = new string[0], stats3 = new string[0] }
            };
        return hero;
    }

    // The hero's clips (state, time, event): landing, wall jump, hits and shots, the skate/legs
    // switch, block (state 13 on legs) and the blocked hit.
    static ClipEvents.Event[] HeroClips()
    {
        // Two complementary conditions on the animator's onSkate flag. State 10 at 0.4 s sends
        // OnLegs when on skate and OnSkate when not, never both, and state 13 blocks only on legs.
        Func<Animator, bool> skate = a => a.GetBool("onSkate"), legs = a => !a.GetBool("onSkate");
        ClipEvents.Event E(int state, float time, string message, Func<Animator, bool> when = null) =>
            new ClipEvents.Event { state = state, time = time, message = message, when = when };
        // ClipEvents walks this array in order each frame. In state 9 at 0.1 s only the Hit
        // message matching curHit 1 to 4 is sent, and none for any other value; at 0.3 s
        // ResetShooting comes before ResetHitting. If a message changes the state, the rest of
        // that frame's events are skipped.
        return new[]
        {
            E(5, 0.15f, "StopLanding"), E(4, 0.1f, "StopWallJump"), E(8, 0.1f, "StopWallJump"), E(4, 0.3f, "EndWallJump"), E(8, 0.3f, "EndWallJump"),
            E(9, 0.1f, "Hit1", a => a.GetInteger("curHit") == 1), E(9, 0.1f, "Hit2", a => a.GetInteger("curHit") == 2),
            E(9, 0.1f, "Hit3", a => a.GetInteger("curHit") == 3), E(9, 0.1f, "Hit4", a => a.GetInteger("curHit") == 4),
            E(9, 0.3f, "ResetShooting"), E(9, 0.3f, "ResetHitting"), E(10, 0.4f, "OnLegs", skate), E(10, 0.4f, "OnSkate", legs),
            E(13, 0.2f, "ActivateBlock", legs), E(99, 0.2f, "StopTakeDamageBlock"),
        };
    }

    static void BuildEnemy(Vector3 position)
    {
        GameObject g = Obj("Enemy", null, position);
        var body = g.AddComponent<Rigidbody2D>();
        // Kinematic, so gravity does not move it; with a 3-high box centred at y 1.5, its base
        // sits on the ground's top at y 0.
        body.isKinematic = true;
        g.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 3);
        var enemy = g.AddComponent<Enemy>();
        enemy.health = 3;
        enemy.speed = 2;
        enemy.damage = 1;
        enemy.spotRadius = 15;
        // The body holds the animator, whose melee clip (state 2) sends Hit, then SetIdle.
        GameObject enemyBody = Obj("EnemyBody", g.transform, position);
        enemyBody.AddComponent<Enemy_AnimHelper>();
        enemy.animator = enemyBody.AddComponent<Animator>();
        // ClipEvents sends through SendMessage on EnemyBody, so Hit and SetIdle reach the
        // components there, such as Enemy_AnimHelper, and not the Enemy on the parent. If Hit
        // changes the animator's state, SetIdle at 0.6 s is not sent for that run.
        enemyBody.AddComponent<ClipEvents>().events = new[]
        {
            new ClipEvents.Event { state = 2, time = 0.3f, message = "Hit" },
            new ClipEvents.Event { state = 2, time = 0.6f, message = "SetIdle" },
        };
    }

    static void BuildGui(Game game, GameObject floatingText)
    {
        Transform canvas = Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        GameObject guiObject = Obj("GUI", canvas);
        var gui = guiObject.AddComponent<GUIManager>();
        // The level's mainMenu is an empty, inactive object.
        gui.mainMenu = Obj("MainMenu", canvas, false);
        GameObject hud = Obj("HUD", canvas);
        gui.HUD = hud;
        gui.floatingTextPrefab = floatingText;
        gui.floatingTextCanvas = Obj("FloatingTexts", canvas);
        gui.blackScreen = MakeImage("BlackScreen", canvas);
        gui.healthBar = MakeImage("HealthBar", hud.transform).rectTransform;
        gui.energyBar = MakeImage("EnergyBar", hud.transform);
        gui.changeStanceImage = MakeImage("ChangeStanceIcon", hud.transform);
        gui.trickImage = MakeImage("TrickIcon", hud.transform);
        gui.joyStick = MakeImage("Joystick", hud.transform).rectTransform;
        gui.soulsText = MakeText("Souls", hud.transform);
        gui.coinCounter = MakeText("Coins", hud.transform);
        gui.skatesCounter = MakeText("Skates", hud.transform);
        gui.energyCounter = MakeText("Energy", hud.transform);
        gui.changeStance1Sprite = Sprite("stance_skate"); gui.changeStance2Sprite = Sprite("stance_legs");
        gui.doTrickSprite = Sprite("trick"); gui.hitSprite = Sprite("hit");
        gui.verticalJoySticks = Obj("VerticalJoysticks", hud.transform, false);

        MakeButton("GoLeft", hud.transform, gui.GoLeft);
        MakeButton("GoRight", hud.transform, gui.GoRight);
        MakeButton("Stop", hud.transform, gui.ResetIn);
        MakeButton("Jump", hud.transform, gui.SensorRightUp);
        // One click runs both the press and the release handler, in that order, as a click is a
        // press and a release at once.
        MakeButton("Hit", hud.transform, () => { gui.Hit(); gui.HitUp(); });
        MakeButton("ChangeState", hud.transform, () => { gui.ChangeState(); gui.ChangeStateUp(); });
        MakeButton("PauseButton", hud.transform, game.Pause);

        gui.gameMenu = Obj("PauseMenu", canvas, false);
        MakeButton("Resume", gui.gameMenu.transform, game.UpPause);
        MakeButton("ToMenu", gui.gameMenu.transform, gui.ToMenu);

        gui.EndGUI = Obj("WinScreen", canvas, false);
        MakeButton("NextLevel", gui.EndGUI.transform, game.NextLevel);
        MakeButton("WinToMenu", gui.EndGUI.transform, gui.ToMenu);

        gui.LoseGUI = Obj("LoseScreen", canvas, false);
        // Both fields name the one LoseScreen object.
        gui.dieGUI = gui.LoseGUI;
        gui.dieScreenLives = MakeText("Lives", gui.LoseGUI.transform);
        gui.dieScreenLivesInfinite = Obj("LivesInfinite", gui.LoseGUI.transform);
        // gui.Restart runs before game.LastPoint.
        MakeButton("LastPoint", gui.LoseGUI.transform, () => { gui.Restart(); game.LastPoint(); });
        MakeButton("Restart", gui.LoseGUI.transform, game.Restart);

        gui.gameOver = Obj("GameOver", canvas, false);
        MakeButton("GameOverToMenu", gui.gameOver.transform, gui.ToMenu);

        // Inactive, with OpenShop under it, so the shop cannot be opened by a click until
        // talentButton is shown.
        gui.talentButton = Obj("TalentButton", hud.transform, false);
        GameObject shopPanel = Obj("Shop", canvas, false);
        var shop = Obj("ShopController", canvas).AddComponent<ShopController>();
        shop.shop = shopPanel;
        MakeButton("OpenShop", gui.talentButton.transform, shop.Show);
        MakeButton("CloseShop", shopPanel.transform, shop.Close);
        // Lives on the inactive Shop panel, so its Awake waits until the panel is shown, while
        // ShopController, on its own active object, wakes with the scene.
        var shopStats = shopPanel.AddComponent<ShopController_Stats>();
        gui.shopStats = shopStats;
        shopStats.coinsCounter = MakeText("ShopCoins", shopPanel.transform);
        shopStats.damageText = MakeText("Damage", shopPanel.transform);
        shopStats.hpText = MakeText("Hp", shopPanel.transform);
        shopStats.critText = MakeText("Crit", shopPanel.transform);
        shopStats.stats = new ShopController_Stats.Stat[3];
        for (int i = 0; i < 3; i++)
        {
            // A per-pass copy of i for the lambda, as with the level buttons: Buy0 adds a level to
            // stat 0, and Buy2 adds one to stat 2.
            int id = i;
            var stat = shopStats.stats[i] = new ShopController_Stats.Stat { id = i, icons = new GameObject[0] };
            stat.iconsGroup = IconGroup("Stat" + i + "Icons", shopPanel.transform, 6);
            stat.onButton = MakeButton("Buy" + i, shopPanel.transform, () => shopStats.AddLevel(id)).gameObject;
            stat.offButton = Obj("CantBuy" + i, shopPanel.transform);
            stat.textCost = MakeText("Cost" + i, shopPanel.transform);
        }
        var skills = Obj("SkillsPanel", shopPanel.transform).AddComponent<ShopController_Skills>();
        skills.skills = new ShopController_Skills.Skill[3];
        for (int i = 0; i < 3; i++)
        {
            var skill = skills.skills[i] = new ShopController_Skills.Skill { id = i };
            skill.iconsGroup = IconGroup("Skill" + i + "Icons", skills.transform, 3);
            skill.lockIcon = Obj("Skill" + i + "Lock", skills.transform);
        }
        var skates = Obj("SkatesPanel", shopPanel.transform).AddComponent<ShopController_Skates>();
        skates.skateIconsGroup = IconGroup("SkateIcons", skates.transform, 5);
        skates.text = MakeText("SkatesText", skates.transform);

        gui.skillUnlockWindows = new UnlockSkill_Window[3];
        gui.skillUpScreen = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var window = gui.skillUnlockWindows[i] = Obj("UnlockSkill" + i, canvas, false).AddComponent<UnlockSkill_Window>();
            window.skillName = MakeText("SkillName", window.transform);
            // The tutorial is a child of the canvas rather than of its window; its close button
            // hides it and calls ShowHud.
            GameObject tutorial = window.tutWindow = Obj("SkillTutorial" + i, canvas, false);
            var screen = tutorial.AddComponent<Tutorial_Screen>();
            screen.joystickIcon = Obj("JoystickIcon", tutorial.transform);
            MakeButton("ShowSkillTutorial", window.transform, window.ShowTutorial);
            MakeButton("CloseSkillTutorial", tutorial.transform, () => { tutorial.SetActive(false); gui.ShowHud(); });
            gui.skillUpScreen[i] = Obj("SkillLevelUp" + i, canvas, false);
        }

        GameObject skateBar = Obj("SkateBar", canvas);
        var bar = skateBar.AddComponent<SkateBar>();
        bar.fill = MakeImage("SkateFill", skateBar.transform);
        bar.appearSpeed = 2; bar.fadeSpeed = 2;
        // fill is both the bar's fill image and its only element; the text elements and skill
        // icons are empty arrays, not null.
        bar.elements = new[] { bar.fill };
        bar.textElements = new Text[0];
        bar.skillIcons = new SkateBar.SkillIcon[0];
    }
}
