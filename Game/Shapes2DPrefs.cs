/*
 * ScriptableObject asset holding one setting, pixels per world unit, defaulting to 100.
 */
using UnityEngine;

public class Shapes2DPrefs : ScriptableObject
{

    public float pixelsPerUnit = 100f;
}
