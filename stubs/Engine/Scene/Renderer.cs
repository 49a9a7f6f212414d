// Stand-in for the engine's Renderer and Material: enabled, bounds from the size of the sprite on the
// same object (placed by the object's transform), and the material's texture offset.
namespace UnityEngine
{
    /// <summary>A component that gives its object a drawn size (the sprite add-ons).</summary>
    internal interface ISized
    {
        Vector3 LocalSize { get; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = gameObject.name }); }
        }

        public Bounds bounds
        {
            get
            {
                var sized = gameObject.GetComponent<ISized>();
                var size = sized == null ? Vector3.zero : sized.LocalSize;
                return Shape.WorldBox(transform, Vector3.zero, size);
            }
        }
    }

    internal static class Shape
    {
        /// <summary>The axis-aligned box around a local box (center, size) placed by the transform.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            var h = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }
    }
}
