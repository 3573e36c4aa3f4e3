// Stand-in for the InControl gamepad library: one gamepad whose buttons and left stick the host
// sets; a button was pressed or released in the frame that follows the change.
namespace InControl
{
    public class InputControl
    {
        bool pressed;
        int changedAtFrame = -1;
        public bool WasPressed => pressed && changedAtFrame == UnityEngine.Time.frameCount;
        public bool WasReleased => !pressed && changedAtFrame == UnityEngine.Time.frameCount;

        /// <summary>Host: presses or releases the button before the next frame.</summary>
        public void SetPressed(bool value)
        {
            if (value == pressed) return;
            pressed = value;
            changedAtFrame = UnityEngine.Time.frameCount + 1;
        }
    }

    public class TwoAxisInputControl
    {
        /// <summary>Set by the host, from -1 to 1.</summary>
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class InputDevice
    {
        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action2 { get; } = new InputControl();
        public InputControl Action4 { get; } = new InputControl();
        public InputControl Command { get; } = new InputControl();
        public InputControl DPadUp { get; } = new InputControl();
        public InputControl DPadDown { get; } = new InputControl();
        public InputControl DPadLeft { get; } = new InputControl();
        public InputControl DPadRight { get; } = new InputControl();
        public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; set; } = new InputDevice();
    }
}
