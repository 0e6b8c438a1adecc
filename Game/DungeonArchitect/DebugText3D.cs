/*
 * Unity component that stores debug text items in an array hidden from the Inspector.
 */
using UnityEngine;

namespace DungeonArchitect
{
    public class DebugText3D : MonoBehaviour {
        [HideInInspector]
        public DebugTextItem[] items;
    }
}
