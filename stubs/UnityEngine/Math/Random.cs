// Stand-in for UnityEngine.Random (engine random numbers): one shared generator, seedable with InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min..max-1; min when max is not above min.
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return generator.Next(min, max);
        }
    }
}
