/*
 * Moves any collider tagged Player that enters this trigger to targetPosition's position.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Transform targetPosition;

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.transform.position = targetPosition.position;
        }
    }



}
