using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

/// <summary>
/// 入力アクションの処理を管理するクラス
/// </summary>
public class InputActionHandler : MonoBehaviour
{
    /// <summary>
    /// 入力アクションへの参照
    /// </summary>
    public InputActionReference actionReference;

    /// <summary>
    /// 入力アクションが実行された時に呼び出されるイベント
    /// </summary>
    public UnityEvent onActionTriggered;

    /// <summary>
    /// 入力アクションの参照
    /// </summary>
    private InputAction inputAction;

    /// <summary>
    /// 入力アクションを有効にし、イベントリスナーを追加する
    /// </summary>
    private void OnEnable()
    {
        // Ensure the action reference is not null
        if (actionReference != null)
        {
            // The handler is added before Enable, so the first performed event is received.
            inputAction = actionReference.action;
            inputAction.performed += OnActionPerformed;
            inputAction.Enable();
        }
    }

    /// <summary>
    /// 入力アクションを無効にし、イベントリスナーを削除する
    /// </summary>
    private void OnDisable()
    {
        if (inputAction != null)
        {
            // Removing the handler on disable stops a re-enable from adding it a second time.
            inputAction.performed -= OnActionPerformed;
            inputAction.Disable();
        }
    }

    /// <summary>
    /// 入力アクションが実行された時に呼び出されるメソッド
    /// </summary>
    /// <param name="context">入力のコンテキスト</param>
    private void OnActionPerformed(InputAction.CallbackContext context)
    {
        onActionTriggered?.Invoke();
    }
}
