/*
 * Turns InControl input into the hero's movement axes and actions each frame. A d-pad press, or a
 * stick pushed past 0.9, sets Hero.inputH or inputV to plus or minus 1. A release, or the stick
 * coming back inside the plus-or-minus 0.9 band, resets that axis to 0. Face buttons call jump,
 * hit and state change, and Command pauses the game.
 */
using UnityEngine;

public class Hero_Controller : MonoBehaviour
{
    /// <summary>
    /// Without this flag, a resting stick would zero inputH every frame and cancel held d-pad
    /// input.
    /// </summary>
    private bool joystick;
    private bool joystickV;

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        // Marks that the stick was pushed past 0.9 on an axis, so only then does its return to
        // centre reset that axis.
        if (InControl.InputManager.ActiveDevice.LeftStick.X >= 0.9f || InControl.InputManager.ActiveDevice.LeftStick.X <= -0.9f) joystick = true;
        if (InControl.InputManager.ActiveDevice.LeftStick.Y >= 0.9f || InControl.InputManager.ActiveDevice.LeftStick.Y <= -0.9f) joystickV = true;

        if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed || InControl.InputManager.ActiveDevice.LeftStick.X >= 0.9f)
        {
            Hero.instance.inputH = 1;
        }
        // Checked after right, so when both apply on one frame left wins.
        if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed || InControl.InputManager.ActiveDevice.LeftStick.X <= -0.9f)
        {
            Hero.instance.inputH = -1;
        }

        // Runs after the press checks, so a release on the same frame as a press ends with 0.
        if (InControl.InputManager.ActiveDevice.DPadRight.WasReleased || InControl.InputManager.ActiveDevice.DPadLeft.WasReleased ||
            (InControl.InputManager.ActiveDevice.LeftStick.X >= -0.9f && InControl.InputManager.ActiveDevice.LeftStick.X <= 0.9f && joystick))
        {
            Hero.instance.inputH = 0;
            joystick = false;
        }

        // WasPressed is true only on the frame the button goes down, so each action fires once per
        // press.
        if (InControl.InputManager.ActiveDevice.Action1.WasPressed)
        {
            Hero.instance.JumpIn();
        }
        if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
        {
            Hero.instance.OnHitInput();
        }
        if (InControl.InputManager.ActiveDevice.Action4.WasPressed)
        {
            Hero.instance.OnChangeStateInput();
        }

        if (InControl.InputManager.ActiveDevice.Command.WasPressed) Game.instance.Pause();

        // Mirrors the horizontal handling, using joystickV.
        if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed || InControl.InputManager.ActiveDevice.LeftStick.Y >= 0.9f)
        {
            Hero.instance.inputV = 1;
        }
        if (InControl.InputManager.ActiveDevice.DPadDown.WasPressed || InControl.InputManager.ActiveDevice.LeftStick.Y <= -0.9f)
        {
            Hero.instance.inputV = -1;
        }

        if (InControl.InputManager.ActiveDevice.DPadUp.WasReleased || InControl.InputManager.ActiveDevice.DPadDown.WasReleased ||
            (InControl.InputManager.ActiveDevice.LeftStick.Y >= -0.9f && InControl.InputManager.ActiveDevice.LeftStick.Y <= 0.9f && joystickV))
        {
            Hero.instance.inputV = 0;
            joystickV = false;
        }
    }
}
