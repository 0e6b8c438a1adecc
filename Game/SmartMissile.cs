/*
 * Empty abstract MonoBehaviour base type that declares no members of its own.
 */
using UnityEngine;

public abstract class SmartMissile : MonoBehaviour
{
}
