// Stand-in for UnityEngine.Random (Unity engine, not available on .NET).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // max excluded; when max < min the result is in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
                return rng.Next(min, max);
            if (min == max)
                return min;
            return rng.Next(max, min) + 1;
        }
    }
}
