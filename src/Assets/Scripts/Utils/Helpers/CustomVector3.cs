using UnityEngine;

/// <summary>
/// A Vector3 held by reference: its components can be changed one by one and read back as a Vector3.
/// </summary>
public class CustomVector3
{
	public float x;
	public float y;
	public float z;

	public CustomVector3()
	{
	}

	public CustomVector3(Vector3 vector)
	{
		Change(vector.x, vector.y, vector.z);
	}

	public CustomVector3(float x, float y, float z)
	{
		Change(x, y, z);
	}

	public void Change(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 GetVector()
	{
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Sets this vector to current moved toward target by at most maxDistanceDelta.
	/// </summary>
	public void MoveTowards(CustomVector3 current, CustomVector3 target, float maxDistanceDelta)
	{
		Vector3 moved = Vector3.MoveTowards(current.GetVector(), target.GetVector(), maxDistanceDelta);
		Change(moved.x, moved.y, moved.z);
	}
}
