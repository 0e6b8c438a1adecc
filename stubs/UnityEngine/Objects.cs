// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject): lifecycle, fake null, Instantiate, Find by name and tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
        }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object equals null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB) return !aliveA && !aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns only the name. Unity's Object.ToString adds the type in parentheses, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Host.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Clone(original, parent, false, position, rotation);

        // Takes effect at the end of the frame; Destroy(null) does nothing.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Host.ScheduleDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (typeof(GameObject) == typeof(T)) { found.Add(go as T); continue; }
                foreach (Component c in go.components)
                {
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;
        private Transform ownTransform;

        /// <summary>
        /// This is a plain field that takes any string, and the tag searches below return null or
        /// an empty array for an unknown tag. In Unity, setting a tag that is not defined in the
        /// tag list throws, and so does searching for one.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Host.MakingAsset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (!isAsset) Host.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active) return false;
                }
                return true;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            List<GameObject> tree = Host.Subtree(this);
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            Host.ActivationChanged(tree, before);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = ownTransform;
            replacement.Attach(this);
            replacement.CopyFrom(old);
            components[components.IndexOf(old)] = replacement;
            ownTransform = replacement;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Host.FillSerializable(c);
            if (c is Transform t)
            {
                ReplaceTransform(t);
                return t;
            }
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Host.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // The walk includes inactive objects. Unity's GetComponentInParent without
            // includeInactive skips components on inactive GameObjects.
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Active scene objects only.
        public static GameObject Find(string name) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public partial class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject => owner;
        public Transform transform => owner == null ? null : owner.transform;

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject != null && gameObject.activeInHierarchy)
                {
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.FillSerializable(so);
            Host.Send(so, "Awake");
            Host.Send(so, "OnEnable");
            return so;
        }
    }
}
