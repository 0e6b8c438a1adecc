/*
 * Exercises input-driven components by pressing, releasing and moving simulated devices through
 * Devices and stepping the host. It then counts UnityEvent calls, log lines and enabled state. Tap
 * holds a button for exactly one frame, so each Tap is one separate press. The tests cover an
 * action bound to a component's enabled state, switching between gamepad and keyboard-mouse modes,
 * a sign whose shake toggles, and a pause menu.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using Xunit;

[Collection("Host")]
public class InputTests
{
    public InputTests() { Host.Reset(); }

    /// <summary>Presses the button for one frame.</summary>
    private static void Tap(ButtonControl button)
    {
        // Release comes after the frame, so the next frame already sees the button up.
        Devices.Press(button);
        Host.Frame();
        Devices.Release(button);
    }

    /// <summary>
    /// Counts log lines containing the text, wherever it appears in the line.
    /// </summary>
    private static int Logged(string text) => Host.Logs.Count(l => l.Contains(text));

    [Fact]
    public void InputActionHandler()
    {
        InputAction fire = new InputAction("Fire", binding: "<Gamepad>/buttonSouth");
        int fired = 0;
        InputActionHandler handler = Scene.Make<InputActionHandler>("Handler", h =>
        {
            h.actionReference = InputActionReference.Create(fire);
            h.onActionTriggered.AddListener(() => fired++);
        });
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(1, fired);

        // Disabling the handler also disables the bound action, so a tap in between is not
        // counted.
        handler.enabled = false;
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(1, fired);
        Assert.False(fire.enabled);

        handler.enabled = true;
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void InputSwitcher()
    {
        InputAction keyboardMouse = new InputAction("KeyboardMouse", binding: "<Keyboard>/anyKey");
        keyboardMouse.AddBinding("<Mouse>/delta");
        InputSwitcher switcher = Scene.Make<InputSwitcher>("Switcher", s =>
        {
            s.anyGamePadButton = new InputAction("GamePad", binding: "<Gamepad>/buttonSouth");
            s.anyKeyboardMouseButton = keyboardMouse;
        });
        Host.Frame();
        // Two gamepad taps give one GamePad mode log, because only the change of mode is logged.
        Tap(Gamepad.current.buttonSouth);
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(1, Logged("GamePadモードが有効"));

        switcher.enabled = false;
        switcher.enabled = true;

        // After the off-on toggle, a mouse move alone logs no keyboard-mouse switch, while a key
        // tap does.
        Devices.Move(Mouse.current.delta, new Vector2(4, 2));
        Host.Frame();
        Assert.Equal(0, Logged("キーボード/マウスモードが有効"));

        Tap(Keyboard.current.spaceKey);
        Assert.Equal(1, Logged("キーボード/マウスモードが有効"));
    }

    [Fact]
    public void InputSwitcherV2()
    {
        EventSystem events = Scene.Make<EventSystem>("EventSystem");
        events.SetSelectedGameObject(new GameObject("Button"));
        int keyboardMouse = 0, gamepad = 0;
        InputSwitcherV2 switcher = Scene.Make<InputSwitcherV2>("Switcher", s =>
        {
            s.onSwitchToKeyboardMouse.AddListener(() => keyboardMouse++);
            s.onSwitchToGamepad.AddListener(() => gamepad++);
        });
        // The first keyboard tap switches mode and clears the EventSystem selection. The second
        // tap finds that mode already set.
        Tap(Keyboard.current.spaceKey);
        Tap(Keyboard.current.spaceKey);
        Assert.Equal(1, keyboardMouse);
        Assert.Null(events.currentSelectedGameObject);

        // A gamepad tap straight after the keyboard switch does not switch. After another 0.1 s, a
        // second tap does.
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(0, gamepad);
        Host.Run(0.1f);
        Tap(Gamepad.current.buttonSouth);
        Assert.Equal(1, gamepad);
        Assert.False(switcher.usingKeyboardMouse);

        Host.Run(0.1f);
        Tap(Mouse.current.leftButton);
        Assert.Equal(2, keyboardMouse);
        Host.Run(0.1f);
        // A stick push of 0.6 also counts as gamepad input.
        Devices.Move(Gamepad.current.leftStick, new Vector2(0, 0.6f));
        Host.Frame();
        Assert.Equal(2, gamepad);
    }

    [Fact]
    public void InputSwitcherV3()
    {
        int gamepad = 0, keyboardMouse = 0;
        InputSwitcherV3 switcher = Scene.Make<InputSwitcherV3>("Switcher", s =>
        {
            s.OnGamepadMode.AddListener(() => gamepad++);
            s.OnMouseKeyboardMode.AddListener(() => keyboardMouse++);
        });
        // A button held across 0.1 s sets gamepad mode and fires the event once.
        Devices.Press(Gamepad.current.buttonSouth);
        Host.Run(0.1f);
        Assert.True(switcher.isGamepadMode);
        Assert.Equal(1, gamepad);

        Devices.Release(Gamepad.current.buttonSouth);
        Devices.Press(Keyboard.current.spaceKey);
        Host.Run(0.1f);
        Assert.False(switcher.isGamepadMode);
        Assert.Equal(1, keyboardMouse);
    }

    [Fact]
    public void ObjectRotate()
    {
        ObjectRotate rotate = Scene.Make<ObjectRotate>("Sign", r => r.transform.rotation = Quaternion.Euler(0, 40, 0));
        // Starting at yaw 40, after 1.1 s the rotation is exactly 30 about z.
        Host.Run(1.1f);
        Assert.Equal(Quaternion.Euler(0, 0, 30), rotate.transform.rotation);

        // A space tap and ToggleShakeState flip the same state: off gives identity, on gives z 30
        // again.
        Tap(Keyboard.current.spaceKey);
        Host.Run(1.1f);
        Assert.Equal(Quaternion.identity, rotate.transform.rotation);

        rotate.ToggleShakeState();
        Host.Run(1.1f);
        Assert.Equal(Quaternion.Euler(0, 0, 30), rotate.transform.rotation);
    }

    [Fact]
    public void PauseMenuManager()
    {
        InputAction pause = new InputAction("Pause", binding: "<Gamepad>/start");
        GameObject splash = new GameObject("Splash");
        splash.SetActive(false);
        int paused = 0, unpaused = 0;
        PauseMenuManager menu = Scene.Make<PauseMenuManager>("Menu", m =>
        {
            m.PauseSplash = splash;
            Host.Set(m, "PauseInputReference", InputActionReference.Create(pause));
            m.OnPause.AddListener(() => paused++);
            m.OnUnpause.AddListener(() => unpaused++);
        });
        Host.Frame();

        Tap(Gamepad.current.startButton);
        Assert.True(splash.activeSelf);
        Assert.Equal(1, paused);
        Tap(Gamepad.current.startButton);
        Assert.False(splash.activeSelf);
        Assert.Equal(1, unpaused);

        // With CanPauseBool false, a tap leaves the splash hidden.
        menu.CanPauseBool = false;
        Tap(Gamepad.current.startButton);
        Assert.False(splash.activeSelf);

        menu.CanPauseBool = true;
        // Destroying the menu disables the action. Re-enabling the action by hand and tapping adds
        // no OnPause call.
        Object.Destroy(menu.gameObject);
        Host.Frame();
        Assert.False(pause.enabled);
        pause.Enable();
        Tap(Gamepad.current.startButton);
        Assert.Equal(1, paused);
    }
}
