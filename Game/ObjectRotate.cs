/*
 * Tilts this object to rotateStrength degrees about Z and back to zero with DOTween sequences,
 * switching direction on Space or on a call to ToggleShakeState. Each new sequence kills the
 * previous one first, so one tween drives the rotation at a time, and isShaking records which way
 * the latest one goes.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectRotate : MonoBehaviour
{
    public float rotateDuration = 1f;
    public float rotateStrength = 30f;

    public bool startShakingOnAwake = true;
    public bool canToggleShakeState = true;
    private Sequence rotationSequence;
    private bool isShaking = false;

    public void Start()
    {
        transform.rotation = Quaternion.identity; // Reset object rotation
        if (startShakingOnAwake)
        {
            ShakeObject();
        }
    }

    public void Update()
    {
        // GetKeyDown is true only on the frame the key is pressed, so holding Space toggles once.
        if (canToggleShakeState && Input.GetKeyDown(KeyCode.Space))
        {
            ToggleShakeState();
        }
    }

    public void ToggleShakeState()
    {
        if (isShaking)
        {
            StopShake();
        }
        else
        {
            ShakeObject();
        }
    }

    public void ShakeObject()
    {
        // Kill(false) stops the old tween where it is, so the new one starts from the current
        // angle.
        if (rotationSequence != null && rotationSequence.IsActive())
            rotationSequence.Kill(false);

        isShaking = true;
        rotationSequence = DOTween.Sequence();

        // Runs once and holds the tilt; DORotate sets the world rotation, so X and Y are also
        // driven to zero.
        rotationSequence.Append(transform.DORotate(new Vector3(0f, 0f, rotateStrength), rotateDuration))
                        .SetEase(Ease.InOutQuad)
                        .OnComplete(() => { isShaking = true; });
    }

    public void StopShake()
    {
        if (rotationSequence != null && rotationSequence.IsActive())
            rotationSequence.Kill(false);

        // Set at once, as in ShakeObject, so a toggle during the return starts a new tilt.
        isShaking = false;
        rotationSequence = DOTween.Sequence();

        rotationSequence.Append(transform.DORotate(Vector3.zero, rotateDuration))
                        .SetEase(Ease.InOutQuad);
    }
}
