// Stand-in for UnityEngine's Random (one shared System.Random; the engine does not run here).

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Reseeds the shared generator, for repeatable runs.
        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Excludes max; a reversed range swaps its ends (Range(5, 2) gives 2, 3 or 4); Range(n, n) gives n.
        public static int Range(int min, int max)
        {
            if (min > max)
            {
                int t = min;
                min = max;
                max = t;
            }
            if (min == max)
            {
                return min;
            }
            return (int)(min + rng.NextInt64((long)max - min));
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // 0 to 1, both included.
        public static float value
        {
            get { return (float)(rng.NextInt64((1L << 24) + 1) / (double)(1L << 24)); }
        }

        // A point within the ball of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
