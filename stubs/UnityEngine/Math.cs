// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Mathf) and Random, with
// the members the game uses and Unity's conventions: degrees, and Euler turns about z, then x, then y.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// Unity's Vector3.Cross is public; in this stub it is internal, so only code in this
		/// assembly can call it.
		/// </summary>
		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// Turns the direction from a toward b and moves the length between theirs; t is clamped to [0, 1].
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			float lengthA = (float)Math.Sqrt(a.sqrMagnitude);
			float lengthB = (float)Math.Sqrt(b.sqrMagnitude);
			Vector3 from = a * (1f / lengthA);
			Vector3 to = b * (1f / lengthB);
			float cos = Math.Clamp(from.x * to.x + from.y * to.y + from.z * to.z, -1f, 1f);
			double angle = Math.Acos(cos);
			if(lengthA == 0f || lengthB == 0f || angle < 1e-5) return a + (b - a) * t;
			Vector3 side = to - from * cos;
			side = side * (1f / (float)Math.Sqrt(side.sqrMagnitude));
			Vector3 direction = from * (float)Math.Cos(angle * t) + side * (float)Math.Sin(angle * t);
			return direction * (lengthA + (lengthB - lengthA) * t);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(Vector3 euler) {
			return Turn(0f, 1f, 0f, euler.y) * Turn(1f, 0f, 0f, euler.x) * Turn(0f, 0f, 1f, euler.z);
		}

		static Quaternion Turn(float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		/// <summary>Angles in degrees, each in [0, 360).</summary>
		public Vector3 eulerAngles {
			get {
				double ex = Math.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f));
				double ey = Math.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
				double ez = Math.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) {
			float degrees = (float)(radians * 180.0 / Math.PI);
			return degrees < 0f ? degrees + 360f : degrees;
		}

		/// <summary>
		/// Unity's Quaternion.Inverse is public; in this stub it is internal, so only code in this
		/// assembly can call it.
		/// </summary>
		internal static Quaternion Inverse(Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		static float Dot(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			float cos = Dot(a, b);
			if(cos < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				cos = -cos;
			}
			double weightA = 1.0 - t, weightB = t;
			if(cos < 0.9995f) {
				double angle = Math.Acos(cos), sin = Math.Sin(angle);
				weightA = Math.Sin((1.0 - t) * angle) / sin;
				weightB = Math.Sin(t * angle) / sin;
			}
			Quaternion q = new Quaternion((float)(a.x * weightA + b.x * weightB), (float)(a.y * weightA + b.y * weightB),
				(float)(a.z * weightA + b.z * weightB), (float)(a.w * weightA + b.w * weightB));
			float length = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2f;
			return v + t * q.w + Vector3.Cross(axis, t);
		}

		// As in Unity, rotations this close count as equal.
		public static bool operator ==(Quaternion a, Quaternion b) {
			return Dot(a, b) > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b) {
			return !(a == b);
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>Setting it makes the numbers that follow repeat from run to run.</summary>
		public static int seed {
			set { generator = new System.Random(value); }
		}

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range(int min, int max) {
			return max > min ? generator.Next(min, max) : min;
		}
	}
}
