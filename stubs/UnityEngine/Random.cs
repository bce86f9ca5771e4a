// Stand-in for Unity's Random: numbers from a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random(0);

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value => (float)(_random.Next(0, 16777217) / 16777216.0);

        /// <summary>A float in min..max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int in min..max, max excluded; the two are swapped when max is below min, and min
        /// is returned when they are equal.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? _random.Next(min, max) : max < min ? _random.Next(max, min) : min;
        }
    }
}
