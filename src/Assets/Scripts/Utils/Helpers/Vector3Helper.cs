using UnityEngine;

public static class Vector3Helper
{
	/// <summary>
	/// The vector with its y replaced.
	/// </summary>
	public static Vector3 ModifyY(Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}
}
