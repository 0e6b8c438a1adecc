/*
 * Builds test objects. Make configures a new component on an inactive object before activating it,
 * and Object places a bare, tagged object at a position.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scene objects as a scene load does: inactive, fields set, then activated.</summary>
static class Scene
{
    public static T Make<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // Keeping the object inactive defers Awake and OnEnable until setup has set the fields.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    public static GameObject Object(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.tag = tag;
        return go;
    }
}
