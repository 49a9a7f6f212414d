// Stand-in for the engine's 2D physics (plain axis-aligned boxes): BoxCollider2D as a box in x,y placed
// by its transform, OverlapPoint and Raycast against those boxes.
using System;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { set { m_Size = value; } }
        public override Bounds bounds { get { return Shape.WorldBox(transform, Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f)); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~4;

        static bool Live(Component comp, out Collider2D c)
        {
            c = comp as Collider2D;
            return c != null && !c.destroyed && c.gameObject.activeInHierarchy && (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (var comp in Engine.components)
            {
                if (!Live(comp, out var c)) continue;
                var b = c.bounds;
                if (point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y) return c;
            }
            return null;
        }

        /// <summary>The nearest box along the ray in x,y; a box holding the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var dir = direction.normalized;
            var hit = default(RaycastHit2D);
            float best = float.PositiveInfinity;
            foreach (var comp in Engine.components)
            {
                if (!Live(comp, out var c)) continue;
                if (!Physics.Slab(c.bounds, origin, dir, 2, out float t)) continue;
                t = Math.Max(t, 0f);
                if (t >= best) continue;
                best = t;
                hit = new RaycastHit2D { collider = c };
            }
            return hit;
        }
    }
}
