// Stand-in for UnityEngine.Mathf and UnityEngine.Random: float maths helpers, and a seeded
// xorshift generator so that setting Random.seed and then reading Random.value repeats.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);

		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		// Unity rounds halves to the even neighbour, as Math.Round does.
		public static float Round(float f) => (float)Math.Round(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
	}

	public static class Random
	{
		static uint s0, s1, s2, s3;

		// Unity seeds itself at start-up; here from the clock.
		static Random() { seed = Environment.TickCount; }

		public static int seed
		{
			set
			{
				// Spread the seed over the four state words. Mix is one-to-one and its four inputs
				// differ, so the state is never all zero.
				s0 = Mix((uint)value);
				s1 = Mix((uint)value + 0x9E3779B9u);
				s2 = Mix((uint)value + 0x3C6EF372u);
				s3 = Mix((uint)value + 0xDAA66D2Bu);
			}
		}

		static uint Mix(uint h)
		{
			h ^= h >> 16; h *= 0x85EBCA6Bu;
			h ^= h >> 13; h *= 0xC2B2AE35u;
			h ^= h >> 16;
			return h;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0 to 1, both ends included, as in Unity.
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;
	}
}
