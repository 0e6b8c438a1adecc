using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns copies of a prefab in front of or around the player, optionally shrinking and destroying
/// them after a delay.
/// </summary>
public class PrefabWorldRotateSpawner : MonoBehaviour
{
    public GameObject prefab;
    public Transform player;
    public bool useParentScale;
    public bool useParentRotation;
    public bool randomPosition;
    public Vector3 randomRange;
    public bool selfDestroy; // Enables or disables self-destruction
    public float destroyAfterSeconds = 5f; // Time in seconds before destroying the spawned prefab
    public float destroyScaleDownDuration = 0.1f; // Time in seconds for scaling down before destruction

    public void Start()
    {

    }
    public void SpawnPrefab()
    {
        // Calculate the spawn position based on the player's world rotation
        Quaternion worldRotation = player.rotation;

        // If useParentRotation is true, multiply all parent rotations
        if (useParentRotation)
        {
            // Multiplies the local rotations of the player and every ancestor, which gives the
            // player's world rotation.
            worldRotation = GetTotalRotation(player);
        }

        // Calculate the position offset based on the rotation
        Vector3 offsetPosition = worldRotation * Vector3.forward;

        // Add randomness to the spawn position if enabled
        Vector3 spawnPosition = player.position + offsetPosition;
        if (randomPosition)
        {
            // The random offset replaces the forward offset; each axis spans half of randomRange
            // either side of the player.
            spawnPosition = player.position + new Vector3(
                Random.Range(-randomRange.x / 2, randomRange.x / 2),
                Random.Range(-randomRange.y / 2, randomRange.y / 2),
                Random.Range(-randomRange.z / 2, randomRange.z / 2)
            );
        }

        // Instantiate the prefab with the player's rotation multiplied by the parent's rotation
        GameObject spawnedPrefab = Instantiate(prefab, spawnPosition, worldRotation);

        // Apply scale from parent if enabled
        if (useParentScale)
        {
            Vector3 totalScale = GetTotalScale(player);
            // Multiplies every local scale up the chain into the prefab's own scale, so a player
            // at 2 under a parent at 3 gives six times the size.
            spawnedPrefab.transform.localScale = Vector3.Scale(spawnedPrefab.transform.localScale, totalScale);
        }

        // If self-destruction is enabled, start the coroutine to destroy it after the specified time
        if (selfDestroy)
        {
            // The coroutine runs on this spawner, so destroying or disabling the spawner leaves
            // the copy alive.
            StartCoroutine(DestroyAfterSeconds(spawnedPrefab, destroyAfterSeconds, destroyScaleDownDuration));
        }
    }

    // Function to calculate the rotation of the player and all its parents
    private Quaternion GetTotalRotation(Transform currentTransform)
    {
        Quaternion totalRotation = Quaternion.identity;

        // Loop up through the hierarchy, multiplying rotations
        while (currentTransform != null)
        {
            totalRotation = currentTransform.localRotation * totalRotation;
            currentTransform = currentTransform.parent;
        }

        return totalRotation;
    }

    // Function to calculate the scale of the player and all its parents
    private Vector3 GetTotalScale(Transform currentTransform)
    {
        Vector3 totalScale = Vector3.one; // Start with no scaling

        // Loop up through the hierarchy, multiplying scales
        while (currentTransform != null)
        {
            totalScale = Vector3.Scale(totalScale, currentTransform.localScale);
            currentTransform = currentTransform.parent;
        }

        return totalScale;
    }

    // Coroutine to destroy the spawned prefab after a certain amount of seconds with scale-down effect
    private IEnumerator DestroyAfterSeconds(GameObject obj, float seconds, float scaleDownDuration)
    {
        // Wait for the specified amount of time before starting the destruction process
        yield return new WaitForSeconds(seconds);

        // Read only after the wait, so any scale change made meanwhile is where the shrink starts.
        Vector3 originalScale = obj.transform.localScale; // Get the current scale of the object
        float elapsedTime = 0f; // Track how much time has passed during scaling down

        // Gradually scale down the object over the scaleDownDuration
        while (elapsedTime < scaleDownDuration)
        {
            elapsedTime += Time.deltaTime; // Increment the time passed
            obj.transform.localScale = Vector3.Lerp(originalScale, Vector3.zero, elapsedTime / scaleDownDuration); // Interpolate to zero scale
            yield return null; // Wait until the next frame
        }

        // After the object is fully scaled down, destroy it
        Destroy(obj);
    }
}
