// Stand-in for the engine's Rect (a plain 2D rectangle value, written from how the game calls it).
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; }
    }
}
