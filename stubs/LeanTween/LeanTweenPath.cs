// Stand-in for LeanTweenPath (LeanTween's editor path component): control points as Transforms, read as LeanTween's Vector3[] path.
using UnityEngine;

public class LeanTweenPath : MonoBehaviour
{
	/// <summary>The path's points, in LeanTween's order (groups of 4: start, end control, start control, end).</summary>
	public Transform[] pts;

	[SerializeField]
	private Vector3[] path;

	/// <summary>
	/// The world positions of pts, read each time (callers move a point and read the path again);
	/// without pts, the points last set here.
	/// </summary>
	public Vector3[] vec3
	{
		get
		{
			if (pts == null || pts.Length == 0)
			{
				return path;
			}
			Vector3[] positions = new Vector3[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				positions[i] = pts[i] == null ? Vector3.zero : pts[i].position;
			}
			return positions;
		}
		set
		{
			path = value;
		}
	}
}
