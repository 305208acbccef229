using UnityEngine;

/// <summary>
/// Extension methods on Unity types.
/// </summary>
public static class UnityExtensions
{
	/// <summary>
	/// Puts child under this transform, keeping its world position, rotation and scale.
	/// </summary>
	public static void AddChild(this Transform transform, Transform child)
	{
		child.parent = transform;
	}

	/// <summary>
	/// Puts this transform under parent, at the parent's origin (local position zero, scale one, no rotation).
	/// </summary>
	public static void AddParent(this Transform transform, Transform parent)
	{
		transform.AddParent(parent, null, null, null);
	}

	/// <summary>
	/// Puts this transform under parent with the given local values; a null value means the default
	/// (position zero, scale one, no rotation).
	/// </summary>
	public static void AddParent(this Transform transform, Transform parent, Vector3? localPosition, Vector3? localScale, Quaternion? localRotation)
	{
		transform.parent = parent;
		transform.localPosition = localPosition ?? Vector3.zero;
		transform.localScale = localScale ?? Vector3.one;
		transform.localRotation = localRotation ?? Quaternion.identity;
	}

	/// <summary>
	/// The vector with its z replaced.
	/// </summary>
	public static Vector3 ModifyZ(this Vector3 vector, float z)
	{
		return new Vector3(vector.x, vector.y, z);
	}

	/// <summary>
	/// True when the renderer's bounds are at least partly in the camera's view.
	/// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Bounds bounds = renderer.bounds;
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		bool inFront = false;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

		for(int i = 0; i < 8; i++)
		{
			Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
			Vector3 viewportPoint = camera.WorldToViewportPoint(corner);
			if(viewportPoint.z <= 0f)
			{
				continue;
			}
			inFront = true;
			minX = Mathf.Min(minX, viewportPoint.x);
			maxX = Mathf.Max(maxX, viewportPoint.x);
			minY = Mathf.Min(minY, viewportPoint.y);
			maxY = Mathf.Max(maxY, viewportPoint.y);
		}

		return inFront && maxX >= 0f && minX <= 1f && maxY >= 0f && minY <= 1f;
	}
}
