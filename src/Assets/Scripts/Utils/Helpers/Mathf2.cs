using UnityEngine;

/// <summary>
/// Maths helpers missing from Mathf.
/// </summary>
public static class Mathf2
{
	/// <summary>
	/// Random integer between min and max, both included.
	/// </summary>
	public static int BetterRandomInt(int min, int max)
	{
		if(max < min)
		{
			return min;
		}
		return Random.Range(min, max + 1);
	}
}
