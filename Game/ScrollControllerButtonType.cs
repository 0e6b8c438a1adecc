/*
 * While the pointer hovers over this interactable Button, slides rectTransform's anchoredPosition
 * toward targetPosition along one axis, faster while the pointer is held down, and stops on
 * arrival. The pointer handlers only set the two flags that Update reads. Arriving clears the
 * hover flag, so movement resumes only after the pointer leaves and enters again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollControllerButtonType : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("移動対象のRectTransform")]
    public RectTransform rectTransform; // 移動するRectTransform

    [Header("移動設定")]
    public float moveSpeed = 5f;           // 通常の移動速度
    public float speedMultiplier = 1.5f;  // クリック時に加算する移動速度
    public enum MoveMode { Horizontal, Vertical }
    public MoveMode moveMode;             // 縦方向か横方向かを選択
    public Vector2 targetPosition;        // 移動先の座標

    private bool isSpeedBoost = false;    // 移動速度が加算されているかどうか
    private bool isHighlighted = false;   // ボタンがハイライトされているかどうか
    private Button button;                // ボタンコンポーネント

    private void Awake()
    {
        // ボタンコンポーネントを取得
        button = GetComponent<Button>();
        // Without a Button, Update never moves anything.
        if (button == null)
        {
            Debug.LogError("Buttonコンポーネントがアタッチされていません。ScrollControllerButtonTypeはButtonにアタッチしてください。");
        }
    }

    private void Update()
    {
        // ハイライト中かつボタンが操作可能な場合に移動
        if (isHighlighted && button != null && button.interactable)
        {
            // The boost multiplies rather than adds: with the defaults, 5 × 1.5 = 7.5 units per
            // second.
            float currentSpeed = isSpeedBoost ? moveSpeed * speedMultiplier : moveSpeed;

            // 移動計算
            Vector2 currentPosition = rectTransform.anchoredPosition;
            // The direction is normalized before one axis is dropped, so an off-axis target slows
            // the move: an offset of (3, 4) in horizontal mode gives a direction of (0.6, 0.8) and
            // an x speed of 0.6 × moveSpeed.
            Vector2 direction = (targetPosition - currentPosition).normalized;

            // 移動方向に応じて動作を制限
            if (moveMode == MoveMode.Horizontal)
            {
                direction = new Vector2(direction.x, 0); // 縦方向の動きを無効化
            }
            else if (moveMode == MoveMode.Vertical)
            {
                direction = new Vector2(0, direction.y); // 横方向の動きを無効化
            }

            // 移動処理
            rectTransform.anchoredPosition += direction * currentSpeed * Time.deltaTime;

            // 目標位置に到達したら停止
            bool reachedTarget = false;

            if (moveMode == MoveMode.Horizontal)
            {
                // Checked against the position from before this frame's step: within 0.1 units, or
                // within this frame's step, it snaps, so a long step never overshoots the target.
                if (Mathf.Abs(currentPosition.x - targetPosition.x) < Mathf.Max(0.1f, Mathf.Abs(direction.x) * currentSpeed * Time.deltaTime))
                {
                    rectTransform.anchoredPosition = new Vector2(targetPosition.x, currentPosition.y);
                    reachedTarget = true;
                }
            }
            else if (moveMode == MoveMode.Vertical)
            {
                // The same test on y: it snaps when the gap before this step is under 0.1 units or
                // under this frame's step.
                if (Mathf.Abs(currentPosition.y - targetPosition.y) < Mathf.Max(0.1f, Mathf.Abs(direction.y) * currentSpeed * Time.deltaTime))
                {
                    rectTransform.anchoredPosition = new Vector2(currentPosition.x, targetPosition.y);
                    reachedTarget = true;
                }
            }

            // 目標位置に到達したらハイライトを解除
            if (reachedTarget)
            {
                // This is also reached at once when hovering starts with the rect already on
                // target, because a gap of 0 is under 0.1.
                isHighlighted = false; // ボタン状態リセット
            }
        }
    }

    // ボタンがハイライトされたとき
    public void OnPointerEnter(PointerEventData eventData)
    {
        isHighlighted = true;
    }

    // ボタンから離れたとき
    public void OnPointerExit(PointerEventData eventData)
    {
        isHighlighted = false;
    }

    // ボタンをクリックしたとき
    public void OnPointerDown(PointerEventData eventData)
    {
        isSpeedBoost = true; // 移動速度を加算
    }

    // ボタンを離したとき
    public void OnPointerUp(PointerEventData eventData)
    {
        isSpeedBoost = false; // 移動速度を元に戻す
    }
}
