/*
 * Switches a pause state from an input action or from code. Start enables the action and
 * subscribes a handler that calls TogglePause on each press. The two public methods show or hide
 * PauseSplash and raise OnPause or OnUnpause. This code sets no time scale, so any freezing comes
 * from the listeners of those events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class PauseMenuManager : MonoBehaviour
{
    [Header("Pause Settings")]
    public bool CanPauseBool = true; // ←ここに注目,Trueでポーズ可能、Falseでポーズ不可能に

    public GameObject PauseSplash; // ポーズ画面
    [Header("Input")]
    [SerializeField] private InputActionReference PauseInputReference; // ポーズボタンのインプット参照

    [Header("Events")]
    public UnityEvent OnPause; // ポーズ時にトリガー
    public UnityEvent OnUnpause; // ポーズ解除時にトリガー

    private bool _paused;
    /// <summary>
    /// Kept so that OnDestroy can unsubscribe the same delegate; a new lambda would not match and
    /// would stay attached.
    /// </summary>
    private System.Action<InputAction.CallbackContext> _pauseHandler; // 登録したハンドラ

    void Start()
    {
        // ポーズボタンのインプットアクションを設定
        if (PauseInputReference != null && PauseInputReference.action != null)
        {
            PauseInputReference.action.Enable();
            _pauseHandler = context => TogglePause();
            PauseInputReference.action.started += _pauseHandler;
        }
        else
        {
            Debug.LogError("PauseInputReferenceが正しく設定されていません");
        }
    }

    public void TogglePause()
    {
        // The flag also blocks unpausing through this method, while ActivatePause and
        // DeactivatePause do not check it.
        if (!CanPauseBool) return; // CanPauseBoolがFalseならポーズを無視

        if (!_paused)
        {
            ActivatePause();
        }
        else
        {
            DeactivatePause();
        }
    }

    public void ActivatePause()
    {
        if (PauseSplash != null)
        {
            PauseSplash.SetActive(true); // ポーズ画面を有効化
        }

        _paused = true;
        OnPause?.Invoke(); // ポーズ時のイベントをトリガー
        Debug.Log("ゲームがポーズされました");
    }

    public void DeactivatePause()
    {
        if (PauseSplash != null)
        {
            PauseSplash.SetActive(false); // ポーズ画面を無効化
        }

        _paused = false;
        OnUnpause?.Invoke(); // ポーズ解除時のイベントをトリガー
        Debug.Log("ゲームが再開されました");
    }

    private void OnDestroy()
    {
        // ゲームオブジェクトが破棄される際にインプットを解除
        if (PauseInputReference != null && PauseInputReference.action != null)
        {
            PauseInputReference.action.Disable();
            if (_pauseHandler != null)
            {
                PauseInputReference.action.started -= _pauseHandler;
            }
        }
    }
}
