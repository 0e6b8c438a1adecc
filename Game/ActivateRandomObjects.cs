/*
 * Turns on a random selection of the listed objects that are currently inactive. It collects those
 * objects, shuffles that list in place by swapping each slot with a random slot, then activates
 * the front of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateRandomObjects : MonoBehaviour
{
    public List<GameObject> objects;
    public int numberOfObjectsToActivate;

    void Start()
    {

    }

    public void ActivateRandomObjectsFromList()
    {
        List<GameObject> deactivatedObjects = new List<GameObject>();
        foreach (GameObject obj in objects)
        {
            if (!obj.activeSelf)
            {
                deactivatedObjects.Add(obj);
            }
        }

        for (int i = 0; i < deactivatedObjects.Count; i++)
        {
            int randomIndex = Random.Range(0, deactivatedObjects.Count);
            GameObject temp = deactivatedObjects[randomIndex];
            deactivatedObjects[randomIndex] = deactivatedObjects[i];
            deactivatedObjects[i] = temp;
        }

        // The loop stops at whichever limit comes first. For example, 5 requested with 3 inactive
        // activates all 3, and objects that were already active are not counted.
        for (int i = 0; i < numberOfObjectsToActivate && i < deactivatedObjects.Count; i++)
        {
            deactivatedObjects[i].SetActive(true);
        }
    }
}
