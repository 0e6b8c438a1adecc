/*
 * Drives a Volume's weight up and down in a triangle wave, from 0 to 1 and back over loopDuration.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class VolumeWeightLooper : MonoBehaviour
{
    public Volume volume;
    public float loopDuration = 2f;
    private float timer = 0f;

    void OnEnable()
    {
        timer = 0f;
        if (volume != null)
            volume.weight = 0f;
    }

    void Update()
    {
        if (volume == null) return;

        timer += Time.deltaTime;
        // With loopDuration 2, a timer of 0.5 gives weight 0.5, 1.0 gives 1, and 1.5 gives 0.5
        // again.
        float t = (timer % loopDuration) / (loopDuration / 2f);
        float weight = t <= 1f ? t : 2f - t;

        volume.weight = Mathf.Clamp01(weight);
    }
}
