// Stand-in for the Input System's controls (UnityEngine.InputSystem.Controls): buttons, 2D values, sticks and the d-pad, holding the state StandIn.Devices sets.
using StandIn;

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        internal bool pressed;
        internal int pressFrame = -1;

        internal ButtonControl(InputDevice device, string path) : base(device, path) { }

        public bool isPressed => pressed;

        // True in the frame of the press, also when it was released again before that frame ran.
        public bool wasPressedThisFrame => pressFrame == Host.frameCount;
    }

    public class Vector2Control : InputControl
    {
        internal Vector2 value;

        internal Vector2Control(InputDevice device, string path) : base(device, path) { }

        public Vector2 ReadValue() => value;
    }

    public class StickControl : Vector2Control
    {
        internal StickControl(InputDevice device, string path) : base(device, path) { }
    }

    public class DpadControl : InputControl
    {
        public readonly ButtonControl up, down, left, right;

        internal DpadControl(InputDevice device, string path) : base(device, path)
        {
            up = new ButtonControl(device, path + "/up");
            down = new ButtonControl(device, path + "/down");
            left = new ButtonControl(device, path + "/left");
            right = new ButtonControl(device, path + "/right");
        }
    }
}
