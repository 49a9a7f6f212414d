// Stand-in for the engine's physics (plain axis-aligned boxes): Rigidbody, the 3D colliders (each one
// a world box) and what collision messages and raycasts hand back (Collision, ContactPoint, RaycastHit).
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126 }

    /// <summary>A body of mass 1 moved by Physics.Simulate.</summary>
    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyConstraints m_Constraints;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }

        internal bool Frozen(int axis) { return (m_Constraints & (RigidbodyConstraints)(2 << axis)) != 0; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        internal BoxCache cache;   // the box the physics step last computed (see Physics.cs)

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        /// <summary>The world axis-aligned box of the collider; empty while it is disabled or its object inactive.</summary>
        public Bounds bounds { get { return enabled && gameObject.activeInHierarchy ? Box : new Bounds(Vector3.zero, Vector3.zero); } }
        internal virtual Bounds Box { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual Vector3 ShapeA { get { return Vector3.zero; } }   // what the box depends on besides
        internal virtual Vector3 ShapeB { get { return Vector3.zero; } }   // the transforms
        /// <summary>The Rigidbody on this object or its nearest ancestor.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        internal override Bounds Box { get { return Shape.WorldBox(transform, m_Center, m_Size); } }
        internal override Vector3 ShapeA { get { return m_Center; } }
        internal override Vector3 ShapeB { get { return m_Size; } }
    }

    /// <summary>A sphere taken as the cube around it.</summary>
    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        internal override Bounds Box
        {
            get
            {
                var s = transform.lossyScale;
                float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                float side = 2f * m_Radius * k;
                return new Bounds(transform.TransformPoint(Vector3.zero), new Vector3(side, side, side));
            }
        }
        internal override Vector3 ShapeB { get { return new Vector3(m_Radius, 0f, 0f); } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /// <summary>What OnCollisionEnter/Stay receive: the other side (gameObject and transform are its body's when it has one) and the contact.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
