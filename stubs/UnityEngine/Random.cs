// Stand-in for UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        // Starts the sequence anew from a seed, as Unity's does.
        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // A float from 0 to 1, both inclusive.
        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        // An int from min (inclusive) to max (exclusive), as Unity's int overload.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        // A float from min to max, both inclusive, as Unity's float overload.
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }
}
