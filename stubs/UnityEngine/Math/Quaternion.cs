// Stand-in for UnityEngine.Quaternion (Unity engine): rotations with Unity's conventions (left-handed, degrees, Euler order Z, X, Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Euler angles in degrees (rotation about Z, then X, then Y), each in about [0, 360) as Unity returns them.</summary>
		public Vector3 eulerAngles
		{
			get { return ToEulerDegrees(this); }
			set { this = Euler(value); }
		}

		public Quaternion normalized { get { return Normalize(this); } }

		public void Set(float newX, float newY, float newZ, float newW)
		{
			x = newX;
			y = newY;
			z = newZ;
			w = newW;
		}

		public void SetLookRotation(Vector3 view)
		{
			this = LookRotation(view);
		}

		public void SetLookRotation(Vector3 view, Vector3 up)
		{
			this = LookRotation(view, up);
		}

		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			this = FromToRotation(fromDirection, toDirection);
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			Quaternion q = Normalize(this);
			float cw = Mathf.Clamp(q.w, -1f, 1f);
			angle = 2f * Mathf.Acos(cw) * Mathf.Rad2Deg;
			float s = Mathf.Sqrt(1f - cw * cw);
			if (s < 1E-05f)
				axis = new Vector3(1f, 0f, 0f);
			else
				axis = new Vector3(q.x / s, q.y / s, q.z / s);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qX = new Quaternion(Mathf.Sin(hx), 0f, 0f, Mathf.Cos(hx));
			Quaternion qY = new Quaternion(0f, Mathf.Sin(hy), 0f, Mathf.Cos(hy));
			Quaternion qZ = new Quaternion(0f, 0f, Mathf.Sin(hz), Mathf.Cos(hz));
			return (qY * qX) * qZ;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < 1E-06f)
				return identity;
			axis /= mag;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>
		/// The rotation whose forward (z) is forward and whose up (y) is as near upwards as it can be.
		/// A zero forward gives identity (Unity also logs "Look rotation viewing vector is zero");
		/// upwards parallel to forward falls back to the shortest rotation from z to forward, as Unity does.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			if (mag < 1E-05f)
				return identity;
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < 1E-05f)
				return FromToRotation(Vector3.forward, zAxis);
			xAxis /= xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			float[,] m = new float[3, 3];
			m[0, 0] = xAxis.x; m[0, 1] = yAxis.x; m[0, 2] = zAxis.x;
			m[1, 0] = xAxis.y; m[1, 1] = yAxis.y; m[1, 2] = zAxis.y;
			m[2, 0] = xAxis.z; m[2, 1] = yAxis.z; m[2, 2] = zAxis.z;
			return FromMatrix3(m);
		}

		/// <summary>The rotation turning fromDirection onto toDirection (Moller-Hughes, as Unity).</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float fromMag = fromDirection.magnitude;
			float toMag = toDirection.magnitude;
			if (fromMag < 1E-05f || toMag < 1E-05f)
				return identity;
			Vector3 from = fromDirection / fromMag;
			Vector3 to = toDirection / toMag;
			float[,] m = new float[3, 3];
			float e = Vector3.Dot(from, to);
			if (e > 1f - 1E-06f)
			{
				return identity;
			}
			else if (e < -1f + 1E-06f)
			{
				// nearly opposite: a half turn about an axis perpendicular to from
				Vector3 ax = new Vector3(Mathf.Abs(from.x), Mathf.Abs(from.y), Mathf.Abs(from.z));
				Vector3 axis;
				if (ax.x < ax.y)
					axis = ax.x < ax.z ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 0f, 1f);
				else
					axis = ax.y < ax.z ? new Vector3(0f, 1f, 0f) : new Vector3(0f, 0f, 1f);
				Vector3 u = axis - from;
				Vector3 v = axis - to;
				float c1 = 2f / Vector3.Dot(u, u);
				float c2 = 2f / Vector3.Dot(v, v);
				float c3 = c1 * c2 * Vector3.Dot(u, v);
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
						m[i, j] = -c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
					m[i, i] += 1f;
				}
			}
			else
			{
				Vector3 v = Vector3.Cross(from, to);
				float h = 1f / (1f + e);
				float hvx = h * v.x;
				float hvz = h * v.z;
				float hvxy = hvx * v.y;
				float hvxz = hvx * v.z;
				float hvyz = hvz * v.y;
				m[0, 0] = e + hvx * v.x; m[0, 1] = hvxy - v.z; m[0, 2] = hvxz + v.y;
				m[1, 0] = hvxy + v.z; m[1, 1] = e + h * v.y * v.y; m[1, 2] = hvyz - v.x;
				m[2, 0] = hvxz - v.y; m[2, 1] = hvyz + v.x; m[2, 2] = e + hvz * v.z;
			}
			return FromMatrix3(m);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>The angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			if (dot > 1f - kEpsilon)
				return 0f;
			return Mathf.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = Mathf.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
				return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		/// <summary>Normalized linear interpolation along the shorter way, t clamped to [0, 1].</summary>
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			return LerpUnclamped(from, to, Mathf.Clamp01(t));
		}

		public static Quaternion LerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			Quaternion r;
			if (Dot(from, to) < 0f)
				r = new Quaternion(from.x + t * (-to.x - from.x), from.y + t * (-to.y - from.y), from.z + t * (-to.z - from.z), from.w + t * (-to.w - from.w));
			else
				r = new Quaternion(from.x + t * (to.x - from.x), from.y + t * (to.y - from.y), from.z + t * (to.z - from.z), from.w + t * (to.w - from.w));
			return Normalize(r);
		}

		/// <summary>Spherical interpolation along the shorter way, t clamped to [0, 1].</summary>
		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			return SlerpUnclamped(from, to, Mathf.Clamp01(t));
		}

		public static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			float dot = Dot(from, to);
			Quaternion tmp = to;
			if (dot < 0f)
			{
				dot = -dot;
				tmp = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			if (dot < 0.95f)
			{
				float angle = Mathf.Acos(dot);
				float sinadiv = 1f / Mathf.Sin(angle);
				float sinat = Mathf.Sin(angle * t);
				float sinaomt = Mathf.Sin(angle * (1f - t));
				return new Quaternion(
					(from.x * sinaomt + tmp.x * sinat) * sinadiv,
					(from.y * sinaomt + tmp.y * sinat) * sinadiv,
					(from.z * sinaomt + tmp.z * sinat) * sinadiv,
					(from.w * sinaomt + tmp.w * sinat) * sinadiv);
			}
			return LerpUnclamped(from, tmp, t);
		}

		/// <summary>Turns from towards to by at most maxDegreesDelta degrees.</summary>
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f)
				return to;
			float t = Mathf.Min(1f, maxDegreesDelta / angle);
			return SlerpUnclamped(from, to, t);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>Rotates the point (Unity's formula; it assumes a unit quaternion, and (0,0,0,0) acts as identity).</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			Vector3 result;
			result.x = (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
			result.y = (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z;
			result.z = (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z;
			return result;
		}

		/// <summary>As Unity: equal when their dot product is within 1e-6 of 1 (q and -q are not equal).</summary>
		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 1f - kEpsilon;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x.ToString(format, CultureInfo.InvariantCulture), y.ToString(format, CultureInfo.InvariantCulture), z.ToString(format, CultureInfo.InvariantCulture), w.ToString(format, CultureInfo.InvariantCulture));
		}

		// The 3x3 rotation matrix of a unit quaternion, m[row, column].
		internal static float[,] ToMatrix3(Quaternion q)
		{
			double x = q.x, y = q.y, z = q.z, w = q.w;
			float[,] m = new float[3, 3];
			m[0, 0] = (float)(1 - 2 * (y * y + z * z)); m[0, 1] = (float)(2 * (x * y - w * z)); m[0, 2] = (float)(2 * (x * z + w * y));
			m[1, 0] = (float)(2 * (x * y + w * z)); m[1, 1] = (float)(1 - 2 * (x * x + z * z)); m[1, 2] = (float)(2 * (y * z - w * x));
			m[2, 0] = (float)(2 * (x * z - w * y)); m[2, 1] = (float)(2 * (y * z + w * x)); m[2, 2] = (float)(1 - 2 * (x * x + y * y));
			return m;
		}

		// The quaternion of a 3x3 rotation matrix (Shoemake's algorithm, as Unity's MatrixToQuaternion), m[row, column].
		internal static Quaternion FromMatrix3(float[,] m)
		{
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			Quaternion q = new Quaternion();
			if (trace > 0f)
			{
				float root = Mathf.Sqrt(trace + 1f);
				q.w = 0.5f * root;
				root = 0.5f / root;
				q.x = (m[2, 1] - m[1, 2]) * root;
				q.y = (m[0, 2] - m[2, 0]) * root;
				q.z = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int i = 0;
				if (m[1, 1] > m[0, 0])
					i = 1;
				if (m[2, 2] > m[i, i])
					i = 2;
				int j = (i + 1) % 3;
				int k = (j + 1) % 3;
				float root = Mathf.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
				float[] v = new float[3];
				v[i] = 0.5f * root;
				root = 0.5f / root;
				q.w = (m[k, j] - m[j, k]) * root;
				v[j] = (m[j, i] + m[i, j]) * root;
				v[k] = (m[k, i] + m[i, k]) * root;
				q.x = v[0];
				q.y = v[1];
				q.z = v[2];
			}
			return Normalize(q);
		}

		// Euler angles (degrees) of the YXZ decomposition R = Ry * Rx * Rz, made positive as Unity's Internal_MakePositive.
		static Vector3 ToEulerDegrees(Quaternion q)
		{
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double n = qx * qx + qy * qy + qz * qz + qw * qw;
			if (n < 1e-20)
				return Vector3.zero;
			double s = 2.0 / n;
			double m00 = 1 - s * (qy * qy + qz * qz);
			double m01 = s * (qx * qy - qw * qz);
			double m02 = s * (qx * qz + qw * qy);
			double m10 = s * (qx * qy + qw * qz);
			double m11 = 1 - s * (qx * qx + qz * qz);
			double m12 = s * (qy * qz - qw * qx);
			double m22 = 1 - s * (qx * qx + qy * qy);
			double ex, ey, ez;
			if (m12 < 0.999999)
			{
				if (m12 > -0.999999)
				{
					ex = Math.Asin(-m12);
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					// looking straight down the y axis: only y - z is defined, z is set to 0
					ex = Math.PI * 0.5;
					ey = Math.Atan2(m01, m00);
					ez = 0;
				}
			}
			else
			{
				// only y + z is defined, z is set to 0
				ex = -Math.PI * 0.5;
				ey = Math.Atan2(-m01, m00);
				ez = 0;
			}
			Vector3 euler = new Vector3((float)(ex * 180.0 / Math.PI), (float)(ey * 180.0 / Math.PI), (float)(ez * 180.0 / Math.PI));
			return MakePositive(euler);
		}

		static Vector3 MakePositive(Vector3 euler)
		{
			const float negativeFlip = -0.005729578f;
			const float positiveFlip = 360f + negativeFlip;
			for (int i = 0; i < 3; i++)
			{
				if (euler[i] < negativeFlip)
					euler[i] += 360f;
				else if (euler[i] > positiveFlip)
					euler[i] -= 360f;
			}
			return euler;
		}
	}
}
