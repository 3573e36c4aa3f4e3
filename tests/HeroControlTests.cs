/*
 * Drives the hero through three input paths in a built level: the keyboard imitator on the HUD,
 * touch sensors built from EventTriggers, and a gamepad read through Hero_Controller. Each test
 * attaches its input component, sets keys, pointer events or pad controls and advances frames with
 * Engine.Step. It then checks movement, grounding, skate stance, block, State and HUD colours, and
 * ends by asserting that Debug.errors is empty.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class HeroControlTests : HeroWorld
{
    [Fact]
    public void TheKeyboardImmitatorRunsJumpsHitsAndSwitchesTheHeroAndFlashesTheHud()
    {
        Level();
        GUIManager gui = GUIManager.instance;
        // The imitator's manager is set to the same GUIManager whose joystick and images the test
        // reads.
        Build(() => gui.gameObject.AddComponent<GUI_Immitator>()).manager = gui;
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step(20);
        Assert.True(hero.rigidbody2D.velocity.x > 5);
        // Holding RightArrow moves the HUD joystick to (250, 200, 200) as well as moving the hero.
        Assert.Equal(new Vector3(250, 200, 200), gui.joyStick.position);
        Input.SetKey(KeyCode.RightArrow, false);
        Press(KeyCode.Space);
        Assert.False(hero.grounded);
        // E in the air is the double jump: vertical speed exceeds jump2force and the trick image
        // is tinted. It is back to white 60 steps after the second E.
        Press(KeyCode.E);
        Assert.True(hero.rigidbody2D.velocity.y > hero.jump2force);
        Assert.NotEqual(Color.white, gui.trickImage.color);
        Engine.Step(150);
        // Q tints the stance image and within 25 steps takes the hero off the skate, where E then
        // gives State 9.
        Press(KeyCode.Q);
        Assert.NotEqual(Color.white, gui.changeStanceImage.color);
        Engine.Step(25);
        Assert.False(hero.onSkate);
        Press(KeyCode.E);
        Assert.Equal(9, State);
        Engine.Step(60);
        Assert.Equal(Color.white, gui.trickImage.color);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Hides the inherited Press so that each key press is followed by one Engine.Step before the
    /// assertions run.
    /// </summary>
    static new void Press(KeyCode key)
    {
        World.Press(key);
        Engine.Step();
    }

    [Fact]
    public void TheLeftSensorSwitchesOnATapAndBlocksWhileHeldAndTheRightOneHitsAndJumps()
    {
        Level();
        GUIManager gui = GUIManager.instance;
        EventTrigger left = Sensor("LeftSensor", gui.SensorLeftUp, gui.TriggerUp);
        EventTrigger right = Sensor("RightSensor", gui.SensorRightDown, gui.SensorRightUp);
        var data = new PointerEventData(EventSystem.current);
        // A 5-step tap on the left sensor switches stance, leaving the hero off the skate.
        left.OnPointerDown(data);
        Engine.Step(5);
        left.OnPointerUp(data);
        Engine.Step(25);
        Assert.False(hero.onSkate);

        // Holding for 45 steps turns on block instead; releasing clears block and
        // changeStatepressed without switching stance.
        left.OnPointerDown(data);
        Engine.Step(45);
        Assert.True(hero.block);
        left.OnPointerUp(data);
        Assert.False(hero.block);
        Assert.False(hero.changeStatepressed);
        Assert.False(hero.onSkate);

        // Pressing the right sensor hits, giving State 9 and hitPressed; releasing it 40 steps
        // later leaves the hero airborne.
        right.OnPointerDown(data);
        Engine.Step(10);
        Assert.Equal(9, State);
        Assert.True(hero.hitPressed);
        Engine.Step(30);
        right.OnPointerUp(data);
        Engine.Step(5);
        Assert.False(hero.grounded);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Entry 0 is PointerDown and entry 1 is PointerUp. Both callbacks drop the event data and call
    /// the given action, and the trigger is parented under the HUD.
    /// </summary>
    static EventTrigger Sensor(string name, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up) => Build(() =>
    {
        var trigger = new GameObject(name).AddComponent<EventTrigger>();
        trigger.transform.parent = GUIManager.instance.HUD.transform;
        trigger.delegates.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
        trigger.delegates.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
        trigger.delegates[0].callback.AddListener(e => down());
        trigger.delegates[1].callback.AddListener(e => up());
        return trigger;
    });

    [Fact]
    public void TheGamepadStickAndButtonsDriveTheHero()
    {
        Level();
        Build(() => hero.gameObject.AddComponent<Hero_Controller>());
        InputDevice pad = InputManager.ActiveDevice = new InputDevice();
        // Full stick X gives inputH 1 and speed over 5, while half deflection reads as 0; the
        // D-pad gives -1, then 0 again on release.
        pad.LeftStick.X = 1;
        Engine.Step(20);
        Assert.Equal(1f, hero.inputH);
        Assert.True(hero.rigidbody2D.velocity.x > 5);
        pad.LeftStick.X = 0.5f;
        Engine.Step(1);
        Assert.Equal(0f, hero.inputH);
        pad.DPadLeft.SetPressed(true);
        Engine.Step(1);
        Assert.Equal(-1f, hero.inputH);
        pad.DPadLeft.SetPressed(false);
        Engine.Step(1);
        Assert.Equal(0f, hero.inputH);
        pad.LeftStick.Y = 1;
        Engine.Step(1);
        Assert.Equal(1f, hero.inputV);
        pad.LeftStick.Y = 0;
        Engine.Step(1);
        Assert.Equal(0f, hero.inputV);

        // Action1 jumps while Action4 switches to the skate; Action4 is released and pressed again
        // to switch back off.
        pad.Action1.SetPressed(true);
        pad.Action4.SetPressed(true);
        Engine.Step(25);
        Assert.False(hero.grounded);
        Assert.True(hero.onSkate);
        pad.Action4.SetPressed(false);
        Engine.Step(100);
        pad.Action4.SetPressed(true);
        Engine.Step(25);
        Assert.False(hero.onSkate);
        // Action2 hits, giving State 9, and Command sets timeScale to 0.
        pad.Action2.SetPressed(true);
        Engine.Step(1);
        Assert.Equal(9, State);
        pad.Command.SetPressed(true);
        Engine.Step(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Debug.errors);
    }
}
