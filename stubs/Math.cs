// Stand-in for Unity's math, time and random types (UnityEngine): only what the game's scripts call.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static float Distance(Vector2 a, Vector2 b) {
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			if (distance <= maxDistanceDelta || distance == 0) return target;
			float t = maxDistanceDelta / distance;
			return new Vector2(current.x + (target.x - current.x) * t, current.y + (target.y - current.y) * t);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 one => new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
	}

	/// <summary>A rotation kept as its Euler angles.</summary>
	public struct Quaternion {
		/// <summary>
		/// Kept as Euler angles, unlike Unity's quaternion of x, y, z and w.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return Math.Clamp(value, min, max);
		}

		/// <summary>Lerps by the shortest way round the circle.</summary>
		public static float LerpAngle(float a, float b, float t) {
			float delta = ((b - a) % 360 + 540) % 360 - 180;
			return a + delta * Math.Clamp(t, 0, 1);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}

		public static float Range(float min, float max) {
			// max is never reached here, whereas Unity's float Range includes max.
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time {
		public static float deltaTime = 1 / 60f;
		public static float time;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white => new Color(1, 1, 1);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>
		/// Prints default float digits, whereas Unity's Color prints three decimals, as in
		/// RGBA(1.000, 1.000, 1.000, 1.000).
		/// </summary>
		public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
	}
}
