// Stand-in for UnityEngine.Random (Unity engine): seeded random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static int _seed = System.Environment.TickCount;
        private static System.Random _random = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _random = new System.Random(value);
            }
        }

        public static float Range(float min, float max)
        {
            // This never returns max, whereas Unity's float Range can return max.
            return min + (max - min) * (float)_random.NextDouble();
        }

        public static int Range(int min, int max)
        {
            return max > min ? _random.Next(min, max) : min;
        }
    }
}
