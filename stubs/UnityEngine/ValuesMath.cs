// Stand-in for the Unity engine: Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;

        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }

    public static class Random
    {
        private static System.Random _rnd = new System.Random();

        /// <summary>
        /// A given seed yields the System.Random sequence, not the numbers Unity's own generator
        /// gives for that seed.
        /// </summary>
        public static void InitState(int seed)
        {
            _rnd = new System.Random(seed);
        }

        // Max excluded; Range(n, n) gives n.
        public static int Range(int min, int max)
        {
            return max > min ? _rnd.Next(min, max) : min;
        }

        // Max included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value => (float)(_rnd.Next(0, 16777217) / 16777216.0);
    }
}
