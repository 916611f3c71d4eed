// Stand-in for the Unity engine (UnityEngine.Random): a seeded generator (System.Random underneath).
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        private static System.Random rng = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// <summary>In [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (float)(rng.Next(0x1000001) / (double)0x1000000); }
        }

        /// <summary>Integer in [min, max): max is excluded; min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : min + rng.Next(max - min);
        }

        /// <summary>Float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
