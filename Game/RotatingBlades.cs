using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Spawns a row of blade children, then after a wait swings the parent around its y axis, once or
/// back and forth.
/// </summary>
public class RotatingBlades : MonoBehaviour
{
    public GameObject bladePrefab;
    public int bladeCount = 5;
    public float waitTime = 2f;
    public float rotationDuration = 3f;
    public float rotationAngle = 360f;
    public Ease rotationEase = Ease.Linear;
    public float bladeRotateSpacing = 45f;
    public float bladeSpacing = 1.5f; // Distance between blades
    public Vector3 offsetPosition = Vector3.zero; // Position offset for blades
    public float initialAngle = 0f; // Initial angle of the parent
    public bool ignoreParentRotation = false; // Reset blade rotation to face forward (Quaternion.identity)
    public bool loopRotation = false; // Loop rotation sequence continuously

    // Events that can be triggered
    public UnityEvent onSwingDown;    // Triggered when swinging down
    public UnityEvent onSwingUp;      // Triggered when swinging up

    private Sequence rotationSequence;
    private List<GameObject> spawnedBlades = new List<GameObject>();

    /// <summary>
    /// Events are created if absent so they can be invoked without null checks later.
    /// </summary>
    void Awake()
    {
        // Ensure events are non-null at the start
        if (onSwingDown == null)
        {
            onSwingDown = new UnityEvent();
        }
        if (onSwingUp == null)
        {
            onSwingUp = new UnityEvent();
        }
    }

    public void InitializeBlades()
    {
        // Resets the parent to identity before blades are placed, so their offsets are laid out in
        // an unrotated frame.
        StopAndResetRotation();

        DestroyBlades();

        for (int i = 0; i < bladeCount; i++)
        {
            GameObject blade = Instantiate(bladePrefab, transform); // Spawn blades with spacing and offset
            // Blades sit in a row along local x; with spacing 1.5 the third blade is at 3 units.
            blade.transform.localPosition = offsetPosition + new Vector3(i * bladeSpacing, 0f, 0f);
            spawnedBlades.Add(blade);
        }

        // Set the parent's initial rotation to the specified angle
        transform.localRotation = Quaternion.Euler(0, initialAngle, 0);

        // Earlier StartRotation coroutines are not stopped, so calling this twice inside waitTime
        // starts two sequences, the later killing the earlier.
        StartCoroutine(StartRotation());
    }

    System.Collections.IEnumerator StartRotation()
    {
        // Wait for the specified time before starting the rotation
        yield return new WaitForSeconds(waitTime);

        // Stop any ongoing rotation and reset it
        if (rotationSequence != null)
        {
            rotationSequence.Kill();
        }

        // Swing down phase: Trigger the onSwingDown event and rotate down
        onSwingDown.Invoke();
        Debug.Log("Swing Down start");

        rotationSequence = DOTween.Sequence();
        rotationSequence.Append(
            transform.DORotate(new Vector3(0, initialAngle + rotationAngle, 0), rotationDuration, RotateMode.FastBeyond360)
            .SetEase(rotationEase)
            .OnComplete(() => {
                Debug.Log("Swing Down complete");

                // If not looping, trigger onSwingUp after swing down is complete
                if (!loopRotation)
                {
                    // Without looping, onSwingUp fires straight after the downswing, with no
                    // upswing.
                    onSwingUp.Invoke();
                    Debug.Log("Swing Up complete");
                }
            })
        );

        // If loopRotation is enabled, add a second phase for swinging up
        if (loopRotation)
        {
            rotationSequence.Append(
                transform.DORotate(new Vector3(0, initialAngle, 0), rotationDuration, RotateMode.FastBeyond360)
                .SetEase(rotationEase)
                .OnComplete(() => {
                    onSwingUp.Invoke();
                    Debug.Log("Swing Up complete");
                })
            );

            // Loop indefinitely if enabled
            rotationSequence.SetLoops(-1, LoopType.Restart);
        }

        rotationSequence.Play(); // Ensure the rotation sequence is played
    }

    // Method to modify individual blade rotation
    void LateUpdate()
    {
        if (ignoreParentRotation)
        {
            // Covers every child, not just spawned blades, and runs after animation, so the
            // parent's swing moves the blades but never turns them.
            foreach (Transform blade in transform)
            {
                blade.rotation = Quaternion.identity; // Reset to forward (identity rotation)
            }
        }
    }

    void OnDisable()
    {
        // Stop and reset the tween and rotation when the script is disabled
        StopAndResetRotation();
        DestroyBlades(); // Destroy all blades when the script is disabled
    }

    void OnDestroy()
    {
        // Stop and reset the tween and rotation when the script is destroyed
        StopAndResetRotation();
        DestroyBlades(); // Destroy all blades when the script is destroyed
    }

    // Method to destroy all spawned blades
    public void DestroyBlades()
    {
        // Every rotation tween is stopped before its blades go away.
        StopAndResetRotation();

        foreach (var blade in spawnedBlades)
        {
            if (blade != null)
            {
                Destroy(blade);
            }
        }
        spawnedBlades.Clear(); // Clear the list after destroying the blades
    }

    // Stops and resets rotation and tween
    private void StopAndResetRotation()
    {
        if (rotationSequence != null)
        {
            rotationSequence.Kill(); // Kill the tween
            rotationSequence = null; // Clear reference
        }

        // Reset the parent's rotation to the default (facing forward)
        transform.rotation = Quaternion.identity;
    }
}
