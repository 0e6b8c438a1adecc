// Stand-in for Unity's physics (Rigidbody, colliders, SpringJoint, contacts, Physics queries, LayerMask): the step only moves bodies; no collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotationX = 16,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    [Serializable]
    public partial struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }

    /// <summary>Moved by Physics.Step after each FixedUpdate; mass 1.</summary>
    public partial class Rigidbody : Component
    {
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        private Vector3 velocity;
        private Vector3? moveTo;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public Vector3 linearVelocity { get { return velocity; } set { velocity = value; } }

        /// <summary>Taken at the next physics step.</summary>
        public void MovePosition(Vector3 position) { moveTo = position; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode argument is ignored and the force is added straight to the velocity; for
            // ForceMode.Impulse this is the same change Unity makes for a body of mass 1, since
            // Unity divides by the body's mass.
            if (!m_IsKinematic) velocity += force;
        }

        internal void Step(float dt)
        {
            Vector3 from = transform.position;
            Vector3 to = moveTo ?? from;
            moveTo = null;
            // Only FreezePositionY changes what the step does; the rotation flags have no effect
            // because the step never rotates a body.
            bool freezeY = (m_Constraints & RigidbodyConstraints.FreezePositionY) != 0;
            if (!m_IsKinematic)
            {
                if (m_UseGravity) velocity += Physics.gravity * dt;
                if (freezeY) velocity.y = 0f;
                to += velocity * dt;
            }
            if (freezeY) to.y = from.y;
            transform.position = to;
        }
    }

    public abstract partial class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>The point of the collider nearest to p (p itself when inside).</summary>
        internal abstract Vector3 Closest(Vector3 p);

        /// <summary>Distance along the unit ray to the surface; infinity on a miss or when the ray starts inside.</summary>
        internal abstract float Cast(Vector3 origin, Vector3 direction);
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        private float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = transform.position;
            float r = WorldRadius();
            return (p - c).sqrMagnitude <= r * r ? p : c + (p - c).normalized * r;
        }

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            Vector3 oc = origin - transform.position;
            float r = WorldRadius();
            float c = oc.sqrMagnitude - r * r;
            float b = Vector3.Dot(oc, direction);
            float disc = b * b - c;
            if (c <= 0f || disc < 0f) return float.PositiveInfinity;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0f ? t : float.PositiveInfinity;
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            for (int i = 0; i < 3; i++) local[i] = Mathf.Clamp(local[i], -m_Size[i] / 2f, m_Size[i] / 2f);
            return transform.TransformPoint(local);
        }

        // Slab test in local space, where the ray keeps its world-distance parameter.
        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float h = m_Size[i] / 2f;
                if (Mathf.Abs(o[i]) >= h) inside = false;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (Mathf.Abs(o[i]) > h) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (inside || near > far || near < 0f) return float.PositiveInfinity;
            return near;
        }
    }

    [RequireComponent(typeof(Rigidbody))]
    public partial class Joint : Component
    {
        [SerializeField] private Rigidbody m_ConnectedBody;

        public Rigidbody connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
    }

    /// <summary>Holds its connected body only: the step applies no spring force.</summary>
    public partial class SpringJoint : Joint
    {
    }

    public partial struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public partial class Collision
    {
        internal Collision(GameObject other, Vector3 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { normal = normal } };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }

    public static partial class Physics
    {
        /// <summary>
        /// Fixed and internal here; in Unity, Physics.gravity is a public property that scripts can
        /// read and set.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>The host's physics step after each FixedUpdate: moves the bodies on active objects.</summary>
        internal static void Step()
        {
            foreach (GameObject go in Host.SceneObjects().Where(g => g.activeInHierarchy))
            {
                foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
            }
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>());
        }

        /// <summary>A ray starting inside a collider does not hit it, as in the engine.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            return Colliders(layerMask).Select(c => c.Cast(origin, d)).Any(t => t < float.PositiveInfinity && t <= maxDistance);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
        {
            return Colliders(layerMask).Where(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    public static partial class Host
    {
        /// <summary>
        /// The engine's contact report between a and b (normal as seen from a): OnTriggerEnter to both when either
        /// collider is a trigger, else OnCollisionEnter. Like the engine, nothing when a side lacks a collider or
        /// neither side has a Rigidbody.
        /// </summary>
        public static void Collide(GameObject a, GameObject b, Vector3 normal)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null)) return;
            if (ca.isTrigger || cb.isTrigger)
            {
                SendToObject(a, "OnTriggerEnter", cb);
                SendToObject(b, "OnTriggerEnter", ca);
            }
            else
            {
                SendToObject(a, "OnCollisionEnter", new Collision(b, normal));
                SendToObject(b, "OnCollisionEnter", new Collision(a, -normal));
            }
        }
    }
}
