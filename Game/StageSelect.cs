/*
 * Slides a UI RectTransform toward a fixed anchored position while the pointer is over the target
 * area, and speeds it up while a pointer button is held. The pointer callbacks only flip isMoving
 * and isSpeedBoost; Update does the movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StageSelect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("移動対象のRectTransform")]
    public RectTransform rectTransform;

    [Header("ターゲットエリア")]
    public GameObject targetArea;

    [Header("移動設定")]
    public Vector2 targetPosition; // 移動先の座標
    public float moveSpeed = 5f; // 移動速度
    public float speedMultiplier = 1.5f; // ボタンが押されたときの速度倍率

    private bool isMoving = false;
    private bool isSpeedBoost = false;

    void Update()
    {
        if (isMoving)
        {
            float speed = isSpeedBoost ? moveSpeed * speedMultiplier : moveSpeed;
            Vector2 currentPosition = rectTransform.anchoredPosition;
            Vector2 direction = (targetPosition - currentPosition).normalized;

            // With moveSpeed 5 and a multiplier of 1.5, the boosted step is 7.5 units per second.
            rectTransform.anchoredPosition += direction * speed * Time.deltaTime;

            // 目的地に到達したら停止
            if (Vector2.Distance(currentPosition, targetPosition) < 0.1f)
            {
                rectTransform.anchoredPosition = targetPosition;
                isMoving = false; // 移動を停止
            }
        }
    }

    // IPointerEnterHandler: カーソルがオブジェクトに入ったとき
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Movement starts only when the entered object is targetArea itself, while any exit stops
        // it.
        if (eventData.pointerEnter == targetArea)
        {
            isMoving = true;
        }
    }

    // IPointerExitHandler: カーソルがオブジェクトから出たとき
    public void OnPointerExit(PointerEventData eventData)
    {
        isMoving = false;
    }

    // IPointerDownHandler: ボタンが押されたとき
    public void OnPointerDown(PointerEventData eventData)
    {
        isSpeedBoost = true; // 速度を倍増
    }

    // IPointerUpHandler: ボタンが離されたとき
    public void OnPointerUp(PointerEventData eventData)
    {
        isSpeedBoost = false; // 元の速度に戻す
    }
}
