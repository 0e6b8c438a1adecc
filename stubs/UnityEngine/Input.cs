// Stand-in for UnityEngine's legacy Input manager (Input, KeyCode): reads the same keyboard and mouse as the Input System stand-in (StandIn.Devices presses them).
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32
    }

    public static partial class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            ButtonControl control = key == KeyCode.Space ? Keyboard.current.spaceKey : null;
            return control != null && control.wasPressedThisFrame;
        }

        /// <summary>0 left, 1 right, 2 middle.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            Mouse mouse = Mouse.current;
            ButtonControl control = button == 0 ? mouse.leftButton : button == 1 ? mouse.rightButton : button == 2 ? mouse.middleButton : null;
            return control != null && control.wasPressedThisFrame;
        }
    }
}
