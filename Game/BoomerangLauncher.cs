/*
 * Spawns a boomerang at a launch point with a random tilt about one chosen axis. It copies the
 * launcher's flight settings into the boomerang's AtackSkillBoomerang component and registers the
 * launcher as the owner it returns to.
 */
using UnityEngine;

public class BoomerangLauncher : MonoBehaviour
{
    public GameObject boomerangPrefab;
    public Transform launchPoint;
    public float speed = 10f;
    public float maxDistance = 5f;
    public float returnDelay = 1f;
    public float returnAcceleration = 2f;
    public bool shouldRotate = true;
    public float randomAngleRange = 15f;
    public RandomAxis randomAxis = RandomAxis.Y;

    public enum RandomAxis { X, Y, Z }

    private GameObject currentBoomerang;

    public void LaunchBoomerang()
    {
        float randomAngle = Random.Range(-randomAngleRange, randomAngleRange);
        Quaternion randomRotation = Quaternion.identity;

        switch (randomAxis)
        {
            case RandomAxis.X:
                randomRotation = Quaternion.Euler(randomAngle, 0, 0);
                break;
            case RandomAxis.Y:
                randomRotation = Quaternion.Euler(0, randomAngle, 0);
                break;
            case RandomAxis.Z:
                randomRotation = Quaternion.Euler(0, 0, randomAngle);
                break;
        }

        // The random rotation is applied after the launch point's rotation, so it turns about the
        // launch point's local axis. With range 15 and axis Y, the throw yaws up to 15 degrees to
        // either side. Only the latest spawn is kept in currentBoomerang.
        currentBoomerang = Instantiate(boomerangPrefab, launchPoint.position, launchPoint.rotation * randomRotation);
        AtackSkillBoomerang boomerangScript = currentBoomerang.GetComponent<AtackSkillBoomerang>();
        if (boomerangScript != null)
        {
            boomerangScript.speed = speed;
            boomerangScript.maxDistance = maxDistance;
            boomerangScript.returnDelay = returnDelay;
            boomerangScript.returnAcceleration = returnAcceleration;
            boomerangScript.shouldRotate = shouldRotate;
            boomerangScript.SetOwner(transform);
        }
    }
}
