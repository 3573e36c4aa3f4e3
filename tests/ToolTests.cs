/*
 * Builds the game's debug, menu, trailer, timer and helper components into a live engine with
 * Engine.Build, advances frames with Engine.Step and asserts on the resulting objects, time scale,
 * loaded level and error log. Every test relies on World for a reset engine and an empty
 * Debug.errors, and on Add to create one named GameObject per component. Input is simulated
 * through Input.SetKey, Input.SetTouches, GUI.clicked and the inherited Press and Click helpers,
 * so input must be set before the step that should see it and cleared afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ToolTests : World
{
    /// <summary>
    /// Creates a GameObject with the given name, parents it when a parent is passed and returns the
    /// one component added to it.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        // Unity's implicit bool on an Object is false for null, so a missing parent leaves the
        // object at the scene root.
        if (parent) g.transform.parent = parent;
        return g.AddComponent<T>();
    }


    [Fact]
    public void DebugOverlayCountsFpsSlowsTimeAndTouchesRestart()
    {
        // Loads the level so that Hero.instance exists for the three-touch restart check at the
        // end.
        Load(Scenes.Level1Index);
        Text fps = null;
        Engine.Build(() =>
        {
            fps = Add<Text>("FPS");
            fps.gameObject.AddComponent<FPS_Counter>();
            Add<TimeGUI>("Time");
            // The FPS check implies steps of 1/50 s, so slomoTime 1 means slow motion is still on
            // after 42 steps (0.84 s) and has ended by 52 steps (1.04 s), as asserted below.
            Add<TimeScaleButton>("SlowMo").slomoTime = 1;
            Add<Restart>("Restart");
        });
        Engine.Step(20);
        Assert.EndsWith("  FPS", fps.text);
        // The number before the two spaces is parsed and compared to 50 within three decimal
        // places.
        Assert.Equal(50, float.Parse(fps.text.Split(' ')[0]), 3);

        // Names the immediate-mode button that the GUI will report as pressed on the following
        // steps.
        GUI.clicked = "SlowMo";
        Engine.Step(2);
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Step(40);
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Step(10);
        Assert.Equal(1, Time.timeScale);
        // Holding Q keeps time at 0.2 for 80 steps, longer than the one second that the button's
        // slow motion lasts.
        Input.SetKey(KeyCode.Q, true);
        Engine.Step(80);
        Assert.Equal(0.2f, Time.timeScale);
        Input.SetKey(KeyCode.Q, false);

        GameObject hero = Hero.instance.gameObject;
        // Three simultaneous touches make Restart reload the level, which destroys the hero and
        // the FPS text while the same scene index and a new Hero.instance come back.
        Input.SetTouches(new Touch(), new Touch(), new Touch());
        Engine.Step();
        // Clears the touches so the reloaded level does not restart again.
        Input.SetTouches();
        Assert.False(hero);
        Assert.False(fps);
        Assert.Equal(Scenes.Level1Index, Application.loadedLevel);
        Assert.NotNull(Hero.instance);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void JoystickMenuMovesAndClicksAndUITestUsesTheEventSystem()
    {
        // Slots 0 to 2 count clicks on the three menu items; slot 3 counts clicks on the UI_Test
        // button.
        var clicks = new int[4];
        JoystickButton[] b = new JoystickButton[3];
        EventSystem system = null;
        Engine.Build(() =>
        {
            system = Add<EventSystem>("EventSystem");
            for (int i = 0; i < 3; i++)
            {
                // A for loop shares one variable across iterations, so without this copy every
                // listener would see i == 3 and increment clicks[3].
                int id = i;
                b[i] = Add<JoystickButton>("Item" + i);
                b[i].button = b[i].gameObject.AddComponent<Button>();
                b[i].button.onClick.AddListener(() => clicks[id]++);
                b[i].graphics = Scenes.Obj("Highlight", b[i].transform);
            }
            // Item 1 gets no left neighbour, so pressing A there leaves the selection on item 1.
            b[0].dirs.right = b[1];
            b[1].dirs.down = b[2];
            b[2].dirs.up = b[0];
            Add<JoystickMenuSystem>("JoystickMenu");
            var test = Add<UI_Test>("UITest");
            test.button = Add<Button>("TestButton");
            test.button.onClick.AddListener(() => clicks[3]++);
        });
        // One step lets UI_Test click its button once, and the menu highlights item 0.
        Engine.Step();
        Assert.Equal(1, clicks[3]);
        Assert.Same(system, Object.FindObjectOfType<UI_Test>().data.currentEventSystem);
        Assert.Equal(new[] { true, false, false }, b.Select(x => x.graphics.activeSelf));

        Press(KeyCode.D);
        Press(KeyCode.A);
        Assert.Equal(new[] { false, true, false }, b.Select(x => x.graphics.activeSelf));
        Press(KeyCode.S);
        // Space clicks only the selected item 2, giving counts { 0, 0, 1, 1 } together with the
        // earlier UI_Test click.
        Press(KeyCode.Space);
        Assert.Equal(2, JoystickMenuSystem.system.selected);
        Assert.Equal(new[] { 0, 0, 1, 1 }, clicks);
        // W follows b[2].dirs.up and wraps the highlight back to item 0.
        Press(KeyCode.W);
        Assert.Equal(new[] { true, false, false }, b.Select(x => x.graphics.activeSelf));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TrailerKeysAndTexts()
    {
        Trailer_Animator trailer = null;
        Trailer_FontBlinking blink = null;
        GameObject[] texts = null;
        Engine.Build(() =>
        {
            trailer = Add<Trailer_Animator>("Trailer");
            trailer.trailerCamera = Add<Camera>("TrailerCamera");
            trailer.text = new GameObject("Title");
            // Two switch times for Alpha1 and Alpha3 and one for Alpha2; each key's camera toggle
            // is checked below.
            trailer.inSwitches = new[] { 0.1f, 0.1f };
            trailer.outSwitches = new[] { 0.1f };
            blink = Add<Trailer_FontBlinking>("Blink");
            blink.text = blink.gameObject.AddComponent<Text>();
            blink.color2 = Color.red;
            blink.switchRate = 0.1f;
            texts = new[] { new GameObject("Line0"), new GameObject("Line1") };
            var lines = Add<TrailerStuff_TextSwitcher>("Lines");
            lines.texts = texts;
            lines.showTime = 0.1f;
        });
        // After one step the blinking text shows color2 and the switcher shows only the first
        // line.
        Engine.Step();
        Assert.Equal(Color.red, blink.text.color);
        Assert.Equal(new[] { true, false }, texts.Select(t => t.activeSelf));
        // Six steps outlast switchRate and showTime of 0.1, so the text is white again and Line1
        // replaces Line0; six more wrap back to Line0.
        Engine.Step(6);
        Assert.Equal(Color.white, blink.text.color);
        Assert.Equal(new[] { false, true }, texts.Select(t => t.activeSelf));
        Engine.Step(6);
        Assert.Equal(new[] { true, false }, texts.Select(t => t.activeSelf));

        Camera camera = trailer.trailerCamera;
        // Alpha1 turns the camera off and back on within ten steps, Alpha2 turns it off, Alpha3
        // turns it on and off again after ten steps, and Alpha4 hides the title.
        Press(KeyCode.Alpha1);
        Assert.False(camera.enabled);
        Engine.Step(10);
        Assert.True(camera.enabled);
        Press(KeyCode.Alpha2);
        Assert.False(camera.enabled);
        Press(KeyCode.Alpha3);
        Assert.True(camera.enabled);
        Engine.Step(10);
        Assert.False(camera.enabled);
        Press(KeyCode.Alpha4);
        Assert.False(trailer.text.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TimedToolsAndSceneMenu()
    {
        GameObject lamp = null, spark = null, smoke = null, console = null;
        Engine.Build(() =>
        {
            var switching = Add<TimeSwitching>("Switch");
            // With time 1 and offset 0.5 the lamp is off by step 26 and back on by step 102.
            switching.time = 1;
            switching.offset = 0.5f;
            switching.GO = lamp = new GameObject("Lamp");
            spark = Add<csDestroiyEffect>("Spark").gameObject;
            // DestroyTime 1 removes the spark by step 52, while the smoke keeps its default and
            // survives until C is pressed.
            spark.GetComponent<csDestroiyEffect>().DestroyTime = 1;
            smoke = Add<csDestroiyEffect>("Smoke").gameObject;
            console = new GameObject("Console");
            // Console_Show leaves the console at (500, 500, 0) at step 26 and has moved it to the
            // origin by step 52.
            console.transform.position = new Vector3(500, 500, 0);
            Add<Console_Show>("ConsoleShow").go = console;
            Add<Menu>("SceneMenu");
        });
        Engine.Step(26);
        Assert.False(lamp.activeSelf);
        Assert.Equal(new Vector3(500, 500, 0), console.transform.position);
        Engine.Step(26);
        Assert.False(spark);
        Assert.True(smoke);
        Assert.Equal(Vector3.zero, console.transform.position);
        Engine.Step(50);
        Assert.True(lamp.activeSelf);
        Press(KeyCode.C);
        Assert.False(smoke);
        Assert.Empty(Debug.errors);

        // The scene menu's "Scene 3" button is expected to load the scene after Level1Index.
        GUI.clicked = "Scene 3";
        Engine.Step();
        Assert.Equal(Scenes.Level1Index + 1, Application.loadedLevel);
    }

    [Fact]
    public void JumpCounterAndJumperFollowJumps()
    {
        Load(Scenes.Level1Index);
        JumpHeightCounter counter = null;
        GameObject jumper = null;
        Engine.Build(() =>
        {
            // Parented to the hero at local zero, so the counter follows every jump.
            counter = Add<JumpHeightCounter>("JumpCounter", Hero.instance.transform);
            counter.transform.localPosition = Vector3.zero;
            counter.text = Add<Text>("JumpText");
            var rig = new GameObject("JumperRig");
            rig.transform.position = new Vector3(-20, 1, 0);
            jumper = new GameObject("Jumper");
            jumper.transform.parent = rig.transform;
            jumper.transform.localPosition = Vector3.zero;
            jumper.AddComponent<Animator>();
            jumper.AddComponent<JumpTest>();
        });
        // Before any jump the counter text stays empty.
        Engine.Step(20);
        Assert.Equal("", counter.text.text);
        Click("Jump");
        Engine.Step(60);
        Assert.True(Hero.instance.grounded);
        // The recorded height must lie between 1 and 20 and appear verbatim after the "JUMP
        // HEIGHT: " prefix.
        Assert.InRange(counter.height, 1, 20);
        Assert.Equal("JUMP HEIGHT: " + counter.height, counter.text.text);

        Animator anim = jumper.GetComponent<Animator>();
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_jumper"));
        // With the rig at (-20, 1, 0) and the jumper at local (-3, 2, 0), ResetPosLeft moves the
        // rig to (-23, 1, 0): the jumper's x offset is added and the rig's y is kept.
        jumper.transform.localPosition = new Vector3(-3, 2, 0);
        jumper.SendMessage("ResetPosLeft");
        Assert.Equal(new Vector3(-23, 1, 0), jumper.transform.parent.position);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_jumper"));
        jumper.transform.position = new Vector3(10, 3, 0);
        // ResetPosRight switches the animator to the left-facing jump state.
        jumper.SendMessage("ResetPosRight");
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("enemy_jumper_left"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void UIResetShowsHintsAndEmptyScriptsAttach()
    {
        Load(Scenes.Level1Index);
        GUI_Zone_Helper hints = null;
        Engine.Build(() =>
        {
            hints = Add<GUI_Zone_Helper>("Hints");
            // Three hint icons, each holding its own Image object.
            hints.icons = Enumerable.Range(0, 3).Select(i => new GUI_Zone_Helper.Icon { image = Add<Image>("Hint" + i) }).ToArray();
            hints.specialAttackIcon = new GameObject("SpecialHint");
            var tools = new GameObject("Tools");
            // These scripts are only attached to check that their Awake and Start run without
            // logging errors.
            tools.AddComponent<NewBehaviourScript>();
            tools.AddComponent<Save_Load_Tester>();
            tools.AddComponent<TestColor>();
            tools.AddComponent<EnemyTesting>().enemy = Object.FindObjectOfType<Enemy>();
            ScriptableObject.CreateInstance<SpAtlas>().Sources.Add(new SpSource());
        });
        Engine.Step();
        // Puts the hints and the joysticks into a changed state that the UI_Reset added next must
        // undo.
        hints.SwitchToSpecialAttackIcon();
        hints.icons[1].on = false;
        hints.Hide();
        GUIManager.instance.verticalJoySticks.SetActive(true);
        Engine.Build(() => Add<UI_Reset>("UIReset"));
        Engine.Step();
        Assert.False(GUIManager.instance.verticalJoySticks.activeSelf);
        Assert.False(hints.specialAttackIcon.activeSelf);
        Assert.All(hints.icons, i => Assert.True(i.image.gameObject.activeSelf));
        Assert.True(hints.IsShow());
        // SpHelper.Divide returns 0 for a zero divisor instead of throwing.
        Assert.Equal(0, SpHelper.Divide(5, 0));
        Assert.Empty(Debug.errors);
    }
}
