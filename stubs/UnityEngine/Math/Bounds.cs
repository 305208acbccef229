// Stand-in for UnityEngine.Bounds (Unity engine): axis-aligned box given by its center and extents.
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		/// <summary>True when the point is inside or on the box.</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		/// The world box around a local box moved by a matrix (its eight corners).
		internal static Bounds Transformed(Matrix4x4 m, Bounds local)
		{
			Bounds b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
			Vector3 e = local.extents;
			for (int i = 0; i < 8; i++)
			{
				b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			}
			return b;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		/// <summary>Grows the size (not the extents) by amount on every axis.</summary>
		public void Expand(float amount)
		{
			amount *= 0.5f;
			extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount)
		{
			extents += amount * 0.5f;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 bLo = bounds.min;
			Vector3 bHi = bounds.max;
			return lo.x <= bHi.x && hi.x >= bLo.x && lo.y <= bHi.y && hi.y >= bLo.y && lo.z <= bHi.z && hi.z >= bLo.z;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		/// <summary>
		/// Slab test of the ray against the box. distance is where the ray enters the box,
		/// 0 when the ray starts inside it; false (and distance 0) when the ray misses or the box is behind it.
		/// </summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 origin = ray.origin;
			Vector3 dir = ray.direction;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1E-06f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i])
						return false;
				}
				else
				{
					float inv = 1f / dir[i];
					float t0 = (lo[i] - origin[i]) * inv;
					float t1 = (hi[i] - origin[i]) * inv;
					if (t0 > t1)
					{
						float tmp = t0;
						t0 = t1;
						t1 = tmp;
					}
					if (t0 > tMin)
						tMin = t0;
					if (t1 < tMax)
						tMax = t1;
					if (tMin > tMax)
						return false;
				}
			}
			if (tMax < 0f)
				return false;
			distance = tMin > 0f ? tMin : 0f;
			return true;
		}

		/// <summary>The point of the box nearest to point (point itself when inside).</summary>
		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Max(min, Vector3.Min(max, point));
		}

		/// <summary>The squared distance from point to the box, 0 inside.</summary>
		public float SqrDistance(Vector3 point)
		{
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds))
				return false;
			Bounds b = (Bounds)other;
			return center.Equals(b.center) && extents.Equals(b.extents);
		}

		public override int GetHashCode()
		{
			return center.GetHashCode() ^ extents.GetHashCode() << 2;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
