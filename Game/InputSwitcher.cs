/*
 * Tracks whether the player last used a gamepad or keyboard/mouse through two input actions, and
 * logs a message only when that mode changes. Awake wires the two UnityEvents to methods that
 * enable the actions, OnEnable invokes both events and then subscribes the press handlers, and
 * OnDisable unsubscribes and disables the actions. The current mode is the only shared state; each
 * press handler compares and updates it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class InputSwitcher : MonoBehaviour
{
    public UnityEvent onEnableGamePadAction;
    public UnityEvent onEnableKeyboardMouseAction;
    public InputAction anyGamePadButton;
    public InputAction anyKeyboardMouseButton;

    /// <summary>
    /// Starts in keyboard/mouse mode, so the first keyboard or mouse press produces no switch.
    /// </summary>
    private InputMode currentMode = InputMode.KeyboardMouse;

    private enum InputMode
    {
        GamePad,
        KeyboardMouse
    }

    /// <summary>
    /// Unity runs Awake before OnEnable, so these listeners are already registered when OnEnable
    /// invokes the events; without them this class would never enable either action.
    /// </summary>
    private void Awake()
    {
        // UnityEventをリスナー登録
        onEnableGamePadAction.AddListener(EnableGamePadAction);
        onEnableKeyboardMouseAction.AddListener(EnableKeyboardMouseAction);
    }

    private void OnEnable()
    {
        // 有効時に両方のアクション有効化イベントを発生
        onEnableGamePadAction.Invoke();
        onEnableKeyboardMouseAction.Invoke();

        // 入力押下時にイベントハンドラを登録
        anyGamePadButton.performed += OnGamePadInput;
        anyKeyboardMouseButton.performed += OnKeyboardMouseInput;
    }

    private void OnDisable()
    {
        // 無効時にイベントハンドラを解除
        anyGamePadButton.performed -= OnGamePadInput;
        anyKeyboardMouseButton.performed -= OnKeyboardMouseInput;

        // Disable input actions
        anyGamePadButton.Disable();
        anyKeyboardMouseButton.Disable();
    }

    private void EnableGamePadAction()
    {
        anyGamePadButton.Enable();
    }

    private void EnableKeyboardMouseAction()
    {
        anyKeyboardMouseButton.Enable();
    }

    private void OnGamePadInput(InputAction.CallbackContext context)
    {
        // The handler fires only on an actual mode change, not on every press.
        if (currentMode != InputMode.GamePad)
        {
            currentMode = InputMode.GamePad;
            HandleGamePadInput();
        }
    }

    private void OnKeyboardMouseInput(InputAction.CallbackContext context)
    {
        // マウスの移動入力による切り替えを防止
        if (context.control.device is Mouse && context.control.name == "delta")
        {
            // Mouse movement arrives on the control named delta, so it returns here and leaves the
            // mode unchanged, while clicks and key presses still switch.
            return;
        }

        if (currentMode != InputMode.KeyboardMouse)
        {
            currentMode = InputMode.KeyboardMouse;
            HandleKeyboardMouseInput();
        }
    }

    private void HandleGamePadInput()
    {
        Debug.Log("GamePadモードが有効 - イベントAが発生");
    }

    private void HandleKeyboardMouseInput()
    {
        Debug.Log("キーボード/マウスモードが有効 - イベントBが発生");
    }
}
