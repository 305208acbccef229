// Stand-in for LTBezierPath (LeanTween third-party tweening asset): a chain of cubic bezier curves, walked by arc length.
using UnityEngine;

public class LTBezierPath
{
	/// <summary>Groups of 4 points, in LeanTween's order: start, end control, start control, end.</summary>
	public Vector3[] pts;
	public float length;
	public bool orientToPath;

	private Bezier[] beziers;
	private float[] lengthRatio;

	public LTBezierPath(Vector3[] pts_)
	{
		pts = pts_;
		if (pts.Length < 4 || pts.Length % 4 != 0)
		{
			Debug.LogError("LeanTween - When passing values for a vector path, they must be in sets of four: start, end control, start control, end");
		}
		beziers = new Bezier[pts.Length / 4];
		lengthRatio = new float[beziers.Length];
		length = 0f;
		for (int i = 0; i < beziers.Length; i++)
		{
			beziers[i] = new Bezier(pts[i * 4], pts[i * 4 + 2], pts[i * 4 + 1], pts[i * 4 + 3]);
			length += beziers[i].length;
		}
		for (int i = 0; i < beziers.Length; i++)
		{
			lengthRatio[i] = length > 0f ? beziers[i].length / length : 1f / beziers.Length;
		}
	}

	/// <summary>The point at a ratio (0..1) of the whole path's length.</summary>
	public Vector3 point(float ratio)
	{
		if (beziers.Length == 0)
		{
			return pts.Length > 0 ? pts[0] : Vector3.zero;
		}
		float added = 0f;
		for (int i = 0; i < beziers.Length; i++)
		{
			added += lengthRatio[i];
			if (added >= ratio && lengthRatio[i] > 0f)
			{
				return beziers[i].point((ratio - (added - lengthRatio[i])) / lengthRatio[i]);
			}
		}
		return beziers[beziers.Length - 1].point(1f);
	}

	/// <summary>Puts the transform on the path at a ratio, looking along the path (world up).</summary>
	public void place(Transform transform, float ratio)
	{
		Vector3 position = point(ratio);
		transform.position = position;
		ratio += 0.001f;
		if (ratio <= 1f)
		{
			Vector3 direction = point(ratio) - position;
			if (direction.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	/// <summary>One cubic bezier (a, b, c, d in curve order) with an arc-length table.</summary>
	private class Bezier
	{
		private const int Segments = 20;

		public float length;

		private Vector3 a, b, c, d;
		private float[] arcLengths = new float[Segments + 1];

		public Bezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
		{
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
			Vector3 previous = a;
			for (int i = 1; i <= Segments; i++)
			{
				Vector3 current = BezierPoint((float)i / Segments);
				length += (current - previous).magnitude;
				arcLengths[i] = length;
				previous = current;
			}
		}

		/// <summary>The point at a ratio (0..1) of this curve's length.</summary>
		public Vector3 point(float u)
		{
			float target = Mathf.Clamp01(u) * length;
			int i = 1;
			while (i < Segments && arcLengths[i] < target)
			{
				i++;
			}
			float segment = arcLengths[i] - arcLengths[i - 1];
			float fraction = segment > 0f ? (target - arcLengths[i - 1]) / segment : 0f;
			return BezierPoint((i - 1 + fraction) / Segments);
		}

		private Vector3 BezierPoint(float t)
		{
			float s = 1f - t;
			return a * (s * s * s) + b * (3f * s * s * t) + c * (3f * s * t * t) + d * (t * t * t);
		}
	}
}
