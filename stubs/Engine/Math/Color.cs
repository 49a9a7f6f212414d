// Stand-in for the engine's Color (a plain value keeping the alpha, written from how the game calls it).
namespace UnityEngine
{
    public struct Color
    {
        public float a;

        public Color(float r, float g, float b, float a) { this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
    }
}
