// Stand-in for the UnityEngine engine (not the engine itself): the vector, rotation, matrix, colour
// and rectangle types with the operators and conversions that the scripts use.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return MathF.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3(); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

		/// <summary>The angle between two directions in degrees, 0 to 180.</summary>
		public static float Angle (Vector3 from, Vector3 to) {
			return MathF.Acos(Math.Clamp(Dot(from.normalized, to.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public override string ToString () { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Vector3 (Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector4 (Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public void SetLookRotation (Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		/// <summary>The rotation whose z axis is forward and whose y axis lies in the plane of forward and up.</summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			// A zero forward leaves all three axes zero and falls to the last branch, giving (0,
			// 0, 0.5, 0), which is not a unit rotation; Unity returns the identity in that case.
			Vector3 zAxis = forward.normalized;
			Vector3 xAxis = Vector3.Cross(up, zAxis).normalized;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			float trace = xAxis.x + yAxis.y + zAxis.z;
			if (trace > 0) {
				float s = MathF.Sqrt(trace + 1) * 2;
				return new Quaternion((yAxis.z - zAxis.y) / s, (zAxis.x - xAxis.z) / s, (xAxis.y - yAxis.x) / s, s / 4);
			}
			if (xAxis.x > yAxis.y && xAxis.x > zAxis.z) {
				float s = MathF.Sqrt(1 + xAxis.x - yAxis.y - zAxis.z) * 2;
				return new Quaternion(s / 4, (yAxis.x + xAxis.y) / s, (zAxis.x + xAxis.z) / s, (yAxis.z - zAxis.y) / s);
			}
			if (yAxis.y > zAxis.z) {
				float s = MathF.Sqrt(1 + yAxis.y - xAxis.x - zAxis.z) * 2;
				return new Quaternion((yAxis.x + xAxis.y) / s, s / 4, (zAxis.y + yAxis.z) / s, (zAxis.x - xAxis.z) / s);
			}
			float s2 = MathF.Sqrt(1 + zAxis.z - xAxis.x - yAxis.y) * 2;
			return new Quaternion((zAxis.x + xAxis.z) / s2, (zAxis.y + yAxis.z) / s2, s2 / 4, (xAxis.y - yAxis.x) / s2);
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float half = angle * Mathf.Deg2Rad / 2;
			Vector3 v = axis.normalized * MathF.Sin(half);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			float cos = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (cos < 0) { cos = -cos; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			float wa = 1 - t, wb = t;
			if (cos < 0.9995f) {
				float angle = MathF.Acos(cos);
				wa = MathF.Sin(wa * angle) / MathF.Sin(angle);
				wb = MathF.Sin(wb * angle) / MathF.Sin(angle);
			}
			Quaternion q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			return 2 * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2 * q.w * Vector3.Cross(u, v);
		}

		/// <summary>
		/// Degrees 0 to 360 in the engine's order: the rotation turns by z about the z axis, then by x
		/// about the x axis, then by y about the y axis.
		/// </summary>
		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				float ax, ay, az;
				if (MathF.Abs(m12) < 0.99999f) {
					ax = MathF.Asin(-m12);
					ay = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					az = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ax = MathF.PI / 2 * -MathF.Sign(m12);
					ay = MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					az = 0;
				}
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		static float Degrees (float radians) {
			float degrees = radians * Mathf.Rad2Deg % 360;
			return degrees < 0 ? (degrees + 360) % 360 : degrees;
		}
	}

	/// <summary>A 4x4 matrix; mRC is row R, column C.</summary>
	public struct Matrix4x4 {
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		/// <summary>
		/// This indexer is private here, while Unity's row, column indexer on Matrix4x4 is public.
		/// </summary>
		float this[int row, int column] {
			get { return Unsafe.Add(ref m00, row + column * 4); }
			set { Unsafe.Add(ref m00, row + column * 4) = value; }
		}

		public static Matrix4x4 identity {
			get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1; return m; }
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++)
						m[r, c] += a[r, k] * b[k, c];
			return m;
		}

		/// <summary>Only the 3x3 part: no translation.</summary>
		public Vector3 MultiplyVector (Vector3 v) {
			return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public override string ToString () {
			string text = "";
			for (int r = 0; r < 4; r++)
				text += this[r, 0].ToString("F5") + "\t" + this[r, 1].ToString("F5") + "\t" + this[r, 2].ToString("F5") + "\t" + this[r, 3].ToString("F5") + "\n";
			return text;
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = MathF.PI / 180;
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Abs (float f) { return MathF.Abs(f); }
		public static float Min (float a, float b) { return MathF.Min(a, b); }
		public static float Floor (float f) { return MathF.Floor(f); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString () { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}
}
