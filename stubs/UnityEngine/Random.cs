// A stand-in for the Unity engine: UnityEngine.Random over a System.Random seeded anew at each start, as the engine's is.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        internal static void Reset()
        {
            s_random = new System.Random();
        }

        // From 0 to 1, both ends included.
        public static float value { get { return s_random.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

        // max is excluded; if max is below min, the range is (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min + (int)(s_random.NextDouble() * ((long)max - min));
        }
    }
}
