/*
 * Copies its serialized end points into a static array on Start, so GetNearestPosition can be
 * called without an instance and returns the closest point.
 */
using UnityEngine;

public class RiverBoxesDestinationManager : MonoBehaviour 
{
	[SerializeField]
	private Transform[] _endPoints;
	public static Transform[] endPoints;

	// Use this for initialization
	void Start () 
	{
		endPoints = _endPoints;
	}

	public static Vector3 GetNearestPosition(Vector3 position)
	{
		Vector3 destination = Vector3.zero;
		float nearestDistance = 0f;

		for(int i = 0; i < endPoints.Length; i++)
		{
			float newDistance = Vector3.Distance(position,endPoints[i].position);
			if(i == 0)
			{
				destination = endPoints[i].position;
				nearestDistance = newDistance;
			}else
			{
				// The strict comparison keeps the earlier point on ties: distances 5, 2, 2 return
				// the second point, and no points return Vector3.zero.
				if(newDistance < nearestDistance)
				{
					destination = endPoints[i].position;
					nearestDistance = newDistance;
				}
			}
		}
		return destination;
	}
}
