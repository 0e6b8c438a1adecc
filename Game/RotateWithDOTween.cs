using UnityEngine;
using DG.Tweening;
using UnityEngine.Events; // Import UnityEvent

/// <summary>
/// Rotates the object on demand by a relative local angle, with events before and after.
/// </summary>
public class RotateWithDOTween : MonoBehaviour
{
    public Vector3 rotationAngles = new Vector3(90f, 0f, 0f); // Angle to adjust (degrees)
    public float duration = 2f;  // Duration of the rotation animation
    public Ease easing = Ease.InOutQuad; // Easing type for the animation

    public UnityEvent onRotationStart;  // Event that triggers when the rotation starts
    public UnityEvent onRotationEnd;    // Event that triggers when the rotation ends

    private Tweener rotationTweener;  // Reference to the current tween

    void Start()
    {

    }

    public void StartRotation()
    {
        // If there is an existing tween, cancel it before starting a new one
        if (rotationTweener != null && rotationTweener.IsPlaying())
        {
            // Killed without completing, so an interrupted rotation never raises onRotationEnd.
            rotationTweener.Kill(false);
        }

        // Invoke the event when the rotation starts
        onRotationStart?.Invoke();

        // Start rotating by the specified angle, using easing over the duration
        rotationTweener = transform
            .DORotate(rotationAngles, duration, RotateMode.LocalAxisAdd)
            .SetEase(easing) // Apply the easing function
            .OnComplete(() =>
            {
                // Invoke the event when the rotation ends
                onRotationEnd?.Invoke();
            });
    }
}
