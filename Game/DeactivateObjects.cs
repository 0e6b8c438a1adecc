/*
 * Deactivates GameObjects on demand: either each listed object, or the children of each listed
 * parent while the parent stays active. Null entries in either list are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeactivateObjects : MonoBehaviour
{
    public List<GameObject> objectsToDeactivate;
    public List<GameObject> parentObjectsToDeactivateChildren;

    void Start()
    {

    }

    public void DeactivateAllObjects()
    {
        foreach (GameObject obj in objectsToDeactivate)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    public void DeactivateAllChildren()
    {
        foreach (GameObject parent in parentObjectsToDeactivateChildren)
        {
            if (parent != null)
            {
                // Iterating a Transform gives only its direct children, and grandchildren are
                // hidden along with them.
                foreach (Transform child in parent.transform)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
}
