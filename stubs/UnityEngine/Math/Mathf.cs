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
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Asin(float f) => (float)Math.Asin(f);
		public static float Acos(float f) => (float)Math.Acos(f);
		public static float Atan(float f) => (float)Math.Atan(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);

		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

		// Unity rounds halves to the even neighbour, as Math.Round does.
		public static float Round(float f) => (float)Math.Round(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}

		public static bool Approximately(float a, float b) =>
			Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
	}

	public static class Random
	{
		static int seedValue;
		static uint s0, s1, s2, s3;

		static Random() { InitState(Environment.TickCount); }

		// Last seed given (Unity seeds itself at start-up; here from the clock).
		public static int seed
		{
			get => seedValue;
			set => InitState(value);
		}

		public static void InitState(int newSeed)
		{
			seedValue = newSeed;
			// Spread the seed over the four state words. Mix is one-to-one and its four inputs
			// differ, so the state is never all zero.
			s0 = Mix((uint)newSeed);
			s1 = Mix((uint)newSeed + 0x9E3779B9u);
			s2 = Mix((uint)newSeed + 0x3C6EF372u);
			s3 = Mix((uint)newSeed + 0xDAA66D2Bu);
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

		public static float Range(float min, float max) => min + (max - min) * value;

		// Max is excluded; with max below min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			long span = (long)max - min;
			long offset = (long)(Next() % (ulong)Math.Abs(span));
			return (int)(span > 0 ? min + offset : min - offset);
		}
	}
}
