/*
 * Flies a boomerang straight ahead, homes it back to an owner transform, then removes it with a
 * scale pop. Start fixes the outbound end point once, and a DOTween move carries the object there.
 * After returnDelay the returning flag hands control to Update, which steers toward the owner each
 * frame until it is close enough. Spinning runs every frame during both legs.
 */
using UnityEngine;
using DG.Tweening;

public class AtackSkillBoomerang : MonoBehaviour
{
public float speed = 10f;
public float maxDistance = 5f;
public float returnDelay = 1f;
public float returnAcceleration = 2f;
public bool shouldRotate = true;
public float expandScaleFactor = 2f;
public float shrinkScaleFactor = 0.1f;
public float expandDuration = 0.1f;
public float shrinkDuration = 0.1f;
[SerializeField] private float minDistanceToOwner = 1f; // ブーメランの帰還終了距離を調整

private Vector3 startPosition;
private Transform owner;
private bool returning = false;
/// <summary>
/// Set to speed in Start and only raised during the return.
/// </summary>
private float currentSpeed;
private float returnStartTime;
private Vector3 originalScale;

void Start()
{
    startPosition = transform.position;
    currentSpeed = speed;
    originalScale = transform.localScale;
    MoveForward();
}

void Update()
{
    if (shouldRotate)
    {
        RotateBoomerang();
    }

    if (returning)
    {
        MoveBackToOwner();
    }
}

private void MoveForward()
{
    // Travel time is distance over speed, e.g. 5 / 10 = 0.5 s. The end point is fixed from the
    // pose at launch, so spinning during flight does not bend the path. The string given to Invoke
    // must match the StartReturn method name.
    transform.DOMove(transform.position + transform.forward * maxDistance, maxDistance / speed)
        .SetEase(Ease.Linear)
        .OnComplete(() => Invoke("StartReturn", returnDelay));
}

private void StartReturn()
{
    returning = true;
    returnStartTime = Time.time;
}

private void MoveBackToOwner()
{
    // Without an owner the flight ends at once, wherever the boomerang is.
    if (owner == null)
    {
        OnBoomerangReturn();
        return;
    }

    // Speed rises linearly while homing: starting at 10 with acceleration 2, it is 12 units/s
    // after one second.
    currentSpeed += returnAcceleration * Time.deltaTime;
    transform.position = Vector3.MoveTowards(transform.position, owner.position, currentSpeed * Time.deltaTime);

    if (Vector3.Distance(transform.position, owner.position) <= minDistanceToOwner)
    {
        OnBoomerangReturn();
    }
}

private void OnBoomerangReturn()
{
    // Clearing the flag first stops Update from calling this again while the scale tweens run.
    returning = false;

    // 拡大
    Vector3 expandedScale = originalScale * expandScaleFactor;
    Vector3 shrinkScale = originalScale * shrinkScaleFactor;

    transform.DOScale(expandedScale, expandDuration)
        .SetEase(Ease.OutQuad)
        .OnComplete(() =>
        {
            // 縮小して消滅
            transform.DOScale(shrinkScale, shrinkDuration)
                .SetEase(Ease.InQuad)
                .OnComplete(() =>
                {
                    Destroy(gameObject);
                    returning = false;
                });
        });
}

private void RotateBoomerang()
{
    // Spins 360 degrees per second about its own up axis, whatever the frame rate.
    transform.Rotate(Vector3.up, 360 * Time.deltaTime);
}

public void SetOwner(Transform ownerTransform)
{
    owner = ownerTransform;
}
}
