// A plain stand-in of the Unity engine for running this game's scripts: vectors, rotations and numbers.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal N.Vector3 Num { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.Num - b.Num); }
		public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.Num, b.Num); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			N.Vector3 d = target.Num - current.Num;
			float length = d.Length();
			return length <= maxDistanceDelta || length == 0 ? target : From(current.Num + d / length * maxDistanceDelta);
		}
	}

	/// <summary>Euler angles are applied z, then x, then y, and read back in 0..360.</summary>
	public struct Quaternion {
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		const float Deg = MathF.PI / 180;
		internal static Quaternion Euler(Vector3 e) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg)); }
		internal Vector3 eulerAngles {
			get {
				N.Vector3 f = N.Vector3.Transform(N.Vector3.UnitZ, q);
				float x = MathF.Asin(Math.Clamp(-f.Y, -1, 1));
				float y = MathF.Atan2(f.X, f.Z);
				float z = MathF.Atan2(N.Vector3.Transform(N.Vector3.UnitX, q).Y, N.Vector3.Transform(N.Vector3.UnitY, q).Y);
				return new Vector3(Wrap(x), Wrap(y), Wrap(z));
			}
		}
		static float Wrap(float radians) {
			// Angles are rounded to a ten-thousandth of a degree here, which Unity's eulerAngles
			// does not do.
			float d = MathF.Round(radians / Deg * 1e4f) / 1e4f % 360;
			return d < 0 ? d + 360 : d + 0; // + 0 turns -0 into 0
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static float Round(float f) { return MathF.Round(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>A frame is a fixed 0.02 s, so a run does not hang on the machine's speed.</summary>
	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
	}
}
