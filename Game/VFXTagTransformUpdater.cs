/*
 * Feeds a smoothed position of a tagged object into a named Vector3 property of a Visual Effect
 * every frame. FindAndBindTarget picks the object and snaps the smoothing start to it; Update then
 * eases lastPosition toward it.
 */
using UnityEngine;
using UnityEngine.VFX;

public class VFXTagTransformUpdater : MonoBehaviour
{
    public VisualEffect vfx;
    public string vfxProperty = "Pos1";

    public string targetTag = "Player";
    public float smoothSpeed = 10f;

    private Transform targetTransform;
    private Vector3 lastPosition;

    void Start()
    {
        FindAndBindTarget();
    }

    void Update()
    {
        if (targetTransform != null && vfx != null)
        {
            // Each frame closes deltaTime × smoothSpeed of the gap: at 60 fps and a speed of 10,
            // that is about 17%.
            Vector3 smoothed = Vector3.Lerp(lastPosition, targetTransform.position, Time.deltaTime * smoothSpeed);
            // Steps under 0.001 skip the property write, and lastPosition stays put until the gap
            // grows.
            if (Vector3.Distance(smoothed, lastPosition) > 0.001f)
            {
                vfx.SetVector3(vfxProperty, smoothed);
                lastPosition = smoothed;
            }
        }
    }

    /// <summary>
    /// Public so it can be called again to rebind after a different object carries the tag.
    /// </summary>
    public void FindAndBindTarget()
    {
        GameObject targetObject = GameObject.FindWithTag(targetTag);
        if (targetObject != null)
        {
            targetTransform = targetObject.transform;
            lastPosition = targetTransform.position;
            Debug.Log($"[VFXTagTransformUpdater] Found object with tag '{targetTag}': {targetObject.name}");
        }
        else
        {
            Debug.LogWarning($"[VFXTagTransformUpdater] No object found with tag '{targetTag}'");
        }
    }
}
