// Stand-in for the Input System's devices (UnityEngine.InputSystem: InputControl, InputDevice, Keyboard, Mouse, Gamepad) and the host's part of them (StandIn.Devices: press, release, move).
// One keyboard, mouse and gamepad are always connected; Host.Reset replaces them with fresh ones. The legacy UnityEngine.Input reads the same devices.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        /// <summary>The binding path that reaches this control, e.g. "&lt;Gamepad&gt;/dpad/up".</summary>
        internal readonly string path;

        internal InputControl(InputDevice device, string path)
        {
            this.device = device;
            this.path = "<" + device.GetType().Name + ">/" + path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }

        public string name { get; }
        public InputDevice device { get; }
    }

    public class InputDevice
    {
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; }

        /// <summary>Pressed while any key is held.</summary>
        public readonly ButtonControl anyKey;
        public readonly ButtonControl spaceKey;

        internal Keyboard()
        {
            anyKey = new ButtonControl(this, "anyKey");
            spaceKey = new ButtonControl(this, "space");
        }

        internal IEnumerable<ButtonControl> keys => new[] { spaceKey };
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; internal set; }

        public readonly ButtonControl leftButton, rightButton, middleButton;
        public readonly Vector2Control delta;

        internal Mouse()
        {
            leftButton = new ButtonControl(this, "leftButton");
            rightButton = new ButtonControl(this, "rightButton");
            middleButton = new ButtonControl(this, "middleButton");
            delta = new Vector2Control(this, "delta");
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }

        public readonly ButtonControl buttonSouth, buttonNorth, buttonEast, buttonWest;
        public readonly ButtonControl leftTrigger, rightTrigger, leftShoulder, rightShoulder;
        public readonly ButtonControl selectButton, startButton, leftStickButton, rightStickButton;
        public readonly DpadControl dpad;
        public readonly StickControl leftStick, rightStick;

        internal Gamepad()
        {
            buttonSouth = new ButtonControl(this, "buttonSouth");
            buttonNorth = new ButtonControl(this, "buttonNorth");
            buttonEast = new ButtonControl(this, "buttonEast");
            buttonWest = new ButtonControl(this, "buttonWest");
            leftTrigger = new ButtonControl(this, "leftTrigger");
            rightTrigger = new ButtonControl(this, "rightTrigger");
            leftShoulder = new ButtonControl(this, "leftShoulder");
            rightShoulder = new ButtonControl(this, "rightShoulder");
            selectButton = new ButtonControl(this, "select");
            startButton = new ButtonControl(this, "start");
            leftStickButton = new ButtonControl(this, "leftStickPress");
            rightStickButton = new ButtonControl(this, "rightStickPress");
            dpad = new DpadControl(this, "dpad");
            leftStick = new StickControl(this, "leftStick");
            rightStick = new StickControl(this, "rightStick");
        }
    }
}

namespace StandIn
{
    /// <summary>
    /// The host's input devices: a test or the example presses and releases buttons and keys and moves sticks.
    /// A change raises, at once, the phases of the enabled actions bound to the control: started and performed when it is
    /// actuated, performed when an actuated value changes, canceled when it goes back to rest.
    /// </summary>
    public static class Devices
    {
        internal static readonly List<InputAction> enabled = new List<InputAction>();

        internal static void Reset()
        {
            enabled.Clear();
            Keyboard.current = new Keyboard();
            Mouse.current = new Mouse();
            Gamepad.current = new Gamepad();
        }

        /// <summary>Holds a button or key down from now until Release; wasPressedThisFrame is true for the frame now running or next.</summary>
        public static void Press(ButtonControl button)
        {
            if (button.pressed) return;
            button.pressed = true;
            button.pressFrame = Host.frameCount;
            Raise(button, true, false);
            if (button.device is Keyboard k && button != k.anyKey) Press(k.anyKey);
        }

        public static void Release(ButtonControl button)
        {
            if (!button.pressed) return;
            button.pressed = false;
            Raise(button, false, true);
            if (button.device is Keyboard k && button != k.anyKey && !k.keys.Any(key => key.pressed)) Release(k.anyKey);
        }

        /// <summary>Moves a stick (or the mouse delta) to a value; Vector2.zero is at rest.</summary>
        public static void Move(Vector2Control control, Vector2 value)
        {
            bool was = control.value != Vector2.zero;
            control.value = value;
            Raise(control, value != Vector2.zero, was);
        }

        private static void Raise(InputControl control, bool actuated, bool wasActuated)
        {
            foreach (InputAction action in enabled.ToList())
            {
                if (action.enabled && action.IsBoundTo(control)) action.Trigger(control, actuated, wasActuated);
            }
        }
    }
}
