// Stand-in for the engine's Random (static helpers over one shared System.Random).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Rng = new System.Random();

        // Uniform in [0, 1], both ends inclusive.
        public static float value
        {
            get
            {
                lock (s_Lock) { return s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
            }
        }

        // Max inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Max exclusive; returns min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            lock (s_Lock) { return s_Rng.Next(min, max); }
        }
    }
}
