/*
 * Contract for objects that take a movement vector through AddMovement.
 */
using UnityEngine;

namespace ConveyorBelts.Scripts
{
    public interface IConveyorMovable
    {
        void AddMovement(Vector3 movement);
    }
}
