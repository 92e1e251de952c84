// Stands in for the engine's UnityEngine.Random (pseudo-random numbers).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static float value { get { return (float)s_random.NextDouble(); } }

        public static void InitState(int seed) { s_random = new System.Random(seed); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        /// <summary>An int in [min, max) (min when max is not above it).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
    }
}
