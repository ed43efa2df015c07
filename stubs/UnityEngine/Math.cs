// Stand-in for the Unity engine (not Unity's code): vectors, rotations, colours, rects and maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { Vector3 v = this; v.Normalize(); return v; } }
		public void Normalize()
		{
			float m = magnitude;
			if (m > 1e-5f) { x /= m; y /= m; z /= m; } else { x = y = z = 0; }
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			double h = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		// Unity's order: z first, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(Vector3.up, y) * Axis(new Vector3(1, 0, 0), x) * Axis(Vector3.forward, z);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>
		/// Unity returns each angle in 0 to 360 degrees; this stub gives pitch in -90 to 90 and yaw
		/// and roll in -180 to 180, so a yaw of 270 in Unity reads -90 here.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward;
				Vector3 u = this * Vector3.up;
				float pitch = (float)(Math.Asin(Mathf.Clamp(-f.y, -1, 1)) * 180 / Math.PI);
				float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
				Vector3 up0 = Inverse(Euler(pitch, yaw, 0)) * u;
				float roll = (float)(Math.Atan2(-up0.x, up0.y) * 180 / Math.PI);
				return new Vector3(pitch, yaw, roll);
			}
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(new Vector3(1, 0, 0), a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return Axis(axis.normalized, 180);
			}
			Vector3 c = Vector3.Cross(a, b);
			Quaternion q = new Quaternion(c.x, c.y, c.z, 1 + d);
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here without the message Unity logs for it.
			if (f.sqrMagnitude == 0) return identity;
			Quaternion q1 = FromToRotation(Vector3.forward, f);
			Vector3 right = Vector3.Cross(upwards, f);
			if (right.sqrMagnitude < 1e-6f) return q1;
			Vector3 up = Vector3.Cross(f, right.normalized);
			Vector3 upNow = q1 * Vector3.up;
			return FromToRotation(upNow, up) * q1;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format("({0:0},{1:0} {2:0}x{3:0})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();

		/// <summary>
		/// Seeding System.Random repeats a sequence for the same seed, but not the numbers Unity's
		/// generator gives for that seed.
		/// </summary>
		public static void InitState(int seed) { sRandom = new System.Random(seed); }

		// max exclusive, as in Unity
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }

		// max inclusive, as in Unity
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
	}
}
