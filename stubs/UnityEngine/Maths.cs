// Stand-in for the Unity engine: vectors, rotations and the maths helpers.
using System;
using Numerics = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// Holds only the fields and zero. Unlike Unity's Vector3, there are no operators or other
	/// helpers.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0, 0, 0);
	}

	public struct Quaternion {
		const float rad = MathF.PI / 180;
		Numerics.Quaternion q;

		public static Quaternion identity => new Quaternion { q = Numerics.Quaternion.Identity };

		/// <summary>Degrees about Z, then X, then Y.</summary>
		public static Quaternion Euler(Vector3 e) => new Quaternion { q = Numerics.Quaternion.CreateFromYawPitchRoll(e.y * rad, e.x * rad, e.z * rad) };

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = Numerics.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)) };

		/// <summary>The angles of Euler, in degrees from -180 to 180.</summary>
		public Vector3 eulerAngles => new Vector3(
			MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1)) / rad,
			MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y)) / rad,
			MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z)) / rad);
	}

	public static class Mathf {
		public static float Cos(float f) => MathF.Cos(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		/// <summary>Lands exactly on the target.</summary>
		public static float MoveTowards(float current, float target, float maxDelta) =>
			MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>The max is left out.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
