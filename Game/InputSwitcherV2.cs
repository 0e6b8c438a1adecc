/*
 * Tracks whether the player last used keyboard/mouse or a gamepad, and raises the matching
 * UnityEvent when that changes. Each frame, Update checks the devices in a fixed order and acts on
 * the first one pressed this frame. A switch also blocks detection for 0.1 seconds through
 * DisableInputTemporarily, and switching to keyboard/mouse clears the UI selection.
 * EnableMouseClick and EnableGamepadMode set the mode from outside and fire their event even when
 * the mode is unchanged.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class InputSwitcherV2 : MonoBehaviour
{
    public UnityEvent onSwitchToKeyboardMouse;
    public UnityEvent onSwitchToGamepad;
    /// <summary>
    /// True means keyboard/mouse mode. Every switch path flips this before it invokes its event.
    /// </summary>
    public bool usingKeyboardMouse = false;
    /// <summary>
    /// Set by DisableInputTemporarily and cleared by it or by the Enable methods. While it is true,
    /// Update does nothing.
    /// </summary>
    public bool inputDisabled = false;

    private const float stickThreshold = 0.5f; // スティック入力とみなす値

    void Start()
    {
    }

    void Update()
    {
        // 入力が一時的に無効化されている場合はスキップ
        if (inputDisabled) return;

        // マウスの左クリックが入力された場合
        if (Input.GetMouseButtonDown(0))
        {
            if (!usingKeyboardMouse)
            {
                usingKeyboardMouse = true;
                onSwitchToKeyboardMouse?.Invoke();
                StartCoroutine(DisableInputTemporarily());
                ResetUIFocus(); // マウスクリック時にフォーカスを解除
            }
        }
        // マウスの右クリックや中クリックが入力された場合
        else if (Mouse.current != null && (Mouse.current.rightButton.wasPressedThisFrame || Mouse.current.middleButton.wasPressedThisFrame))
        {
            if (!usingKeyboardMouse)
            {
                usingKeyboardMouse = true;
                onSwitchToKeyboardMouse?.Invoke();
                StartCoroutine(DisableInputTemporarily());
                ResetUIFocus(); // マウスクリック時にフォーカスを解除
            }
        }
        // キーボード入力が行われた場合
        else if (Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame)
        {
            if (!usingKeyboardMouse)
            {
                usingKeyboardMouse = true;
                onSwitchToKeyboardMouse?.Invoke();
                StartCoroutine(DisableInputTemporarily());
                ResetUIFocus(); // キーボード入力時にフォーカスを解除
            }
        }
        // ゲームパッドのボタンが押された場合
        else if (Gamepad.current != null && IsAnyGamepadButtonPressed(Gamepad.current))
        {
            if (usingKeyboardMouse)
            {
                usingKeyboardMouse = false;
                onSwitchToGamepad?.Invoke();
                StartCoroutine(DisableInputTemporarily());
            }
        }
        // ゲームパッドスティック入力が行われた場合
        else if (Gamepad.current != null &&
                (Gamepad.current.leftStick.ReadValue().magnitude > stickThreshold ||
                 Gamepad.current.rightStick.ReadValue().magnitude > stickThreshold))
        {
            if (usingKeyboardMouse)
            {
                usingKeyboardMouse = false;
                onSwitchToGamepad?.Invoke();
                StartCoroutine(DisableInputTemporarily());
            }
        }
    }

    private bool IsAnyGamepadButtonPressed(Gamepad gamepad)
    {
        return gamepad.buttonSouth.wasPressedThisFrame ||
               gamepad.buttonNorth.wasPressedThisFrame ||
               gamepad.buttonEast.wasPressedThisFrame ||
               gamepad.buttonWest.wasPressedThisFrame ||
               gamepad.leftTrigger.wasPressedThisFrame ||
               gamepad.rightTrigger.wasPressedThisFrame ||
               gamepad.leftShoulder.wasPressedThisFrame ||
               gamepad.rightShoulder.wasPressedThisFrame ||
               gamepad.selectButton.wasPressedThisFrame ||
               gamepad.startButton.wasPressedThisFrame ||
               gamepad.leftStickButton.wasPressedThisFrame ||
               gamepad.rightStickButton.wasPressedThisFrame ||
               gamepad.dpad.up.wasPressedThisFrame ||
               gamepad.dpad.down.wasPressedThisFrame ||
               gamepad.dpad.left.wasPressedThisFrame ||
               gamepad.dpad.right.wasPressedThisFrame;
    }

    private System.Collections.IEnumerator DisableInputTemporarily()
    {
        inputDisabled = true;
        // During this pause all input is ignored, so touching a second device within 0.1 seconds
        // does not switch back.
        yield return new WaitForSeconds(0.1f); // 0.1秒間入力を無視
        inputDisabled = false;
    }

    // UIのPointerClickから呼び出されるメソッド
    public void EnableMouseClick()
    {
        inputDisabled = false;
        usingKeyboardMouse = true;
        onSwitchToKeyboardMouse?.Invoke();
        ResetUIFocus(); // UIボタンがクリックされたらフォーカスをリセット
    }

    private void ResetUIFocus()
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null); // 選択中のオブジェクトをクリア
        }
    }
    //ゲームパッド
    public void EnableGamepadMode()
    {
        inputDisabled = false;
        usingKeyboardMouse = false;
        onSwitchToGamepad?.Invoke();
    }

}
