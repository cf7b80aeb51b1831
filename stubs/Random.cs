// A plain stand-in for Unity's Random: seeded, so a run repeats; Host.Reset reseeds it.
namespace UnityEngine
{
    public static class Random
    {
        const int Seed = 12345;
        static System.Random generator = new System.Random(Seed);

        /// <summary>
        /// max is excluded; returns min when max is not above it.
        /// </summary>
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        internal static void Reset() => generator = new System.Random(Seed);
    }
}
