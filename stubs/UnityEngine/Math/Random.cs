// Stand-in for UnityEngine.Random: one seedable generator behind Range, value and the unit-circle/sphere helpers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Reseeds the single generator; the same seed gives the same sequence.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Max excluded; min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // 0..1, both ends included (Next() is 0..int.MaxValue-1).
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(value);
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                // Uniform on the sphere: z uniform in -1..1, angle uniform around z.
                double z = 2.0 * rng.NextDouble() - 1.0, angle = rng.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z).normalized;
            }
        }
    }
}
