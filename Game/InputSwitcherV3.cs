/*
 * Switches between gamepad and mouse/keyboard mode from input polled every frame, firing
 * OnGamepadMode or OnMouseKeyboardMode once per change. Gamepad buttons are tested first, so
 * holding both kinds keeps gamepad mode. Sticks, shoulder buttons and the middle mouse button are
 * not checked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class InputSwitcherV3 : MonoBehaviour
{
    [Header("イベント")]
    public UnityEvent OnGamepadMode; // ゲームパッドが有効になった時
    public UnityEvent OnMouseKeyboardMode; // マウス/キーボードが有効になった時

    [Header("モード状態")]
    public bool isGamepadMode; // 現在の入力モード

    private void Update()
    {
        // 毎フレーム入力状態を確認
        DetectInputMode();
    }

    /// <summary>
    /// If none of the tracked inputs is held, the mode stays as it is.
    /// </summary>
    private void DetectInputMode()
    {
        // ゲームパッドのボタンが押されているか確認
        if (Gamepad.current != null && IsGamepadButtonPressed(Gamepad.current))
        {
            SwitchToGamepadMode();
        }
        // マウスまたはキーボードが操作されているか確認
        else if ((Mouse.current != null && (Mouse.current.leftButton.isPressed || Mouse.current.rightButton.isPressed)) ||
                 (Keyboard.current != null && Keyboard.current.anyKey.isPressed))
        {
            SwitchToMouseKeyboardMode();
        }
    }

    private bool IsGamepadButtonPressed(Gamepad gamepad)
    {
        return gamepad.buttonSouth.isPressed ||
               gamepad.buttonNorth.isPressed ||
               gamepad.buttonWest.isPressed ||
               gamepad.buttonEast.isPressed ||
               gamepad.leftTrigger.isPressed ||
               gamepad.rightTrigger.isPressed ||
               gamepad.dpad.up.isPressed ||
               gamepad.dpad.down.isPressed ||
               gamepad.dpad.left.isPressed ||
               gamepad.dpad.right.isPressed;
    }

    private void SwitchToGamepadMode()
    {
        // isPressed is true on every frame a button is held, so without this guard the event and
        // the log would repeat each frame.
        if (!isGamepadMode) // このチェックで無限ループを防止
        {
            isGamepadMode = true;
            OnGamepadMode?.Invoke(); // UnityEvent でゲームパッド有効化
            Debug.Log("Gamepad モードに切り替えました");
        }
    }

    private void SwitchToMouseKeyboardMode()
    {
        if (isGamepadMode) // このチェックで無限ループを防止
        {
            isGamepadMode = false;
            OnMouseKeyboardMode?.Invoke(); // UnityEvent でマウス/キーボード有効化
            Debug.Log("マウス/キーボードモードに切り替えました");
        }
    }
}
