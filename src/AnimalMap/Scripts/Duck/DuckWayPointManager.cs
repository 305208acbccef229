/*
 * Collects the duck waypoints under the inside, outside and door parent objects in Awake and hands
 * out random picks from each list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuckWayPointManager : MonoBehaviour 
{
	[SerializeField] private GameObject wayPointIn;
	[SerializeField] private GameObject wayPointOut;
	[SerializeField] private GameObject doorWayPoint;
	
	private List<DuckWayPoint> wayPointsInside;
	private List<DuckWayPoint> wayPointsOutside;
	private List<DuckWayPoint> doorWayPoints;
	
	
	void Awake()
	{
		InitializeWayPoints();
	}
	
	void InitializeWayPoints()
	{
		// GetComponentsInChildren also returns a DuckWayPoint on the parent object itself.
		wayPointsInside = new List<DuckWayPoint>(wayPointIn.GetComponentsInChildren<DuckWayPoint>());
		wayPointsOutside = new List<DuckWayPoint>(wayPointOut.GetComponentsInChildren<DuckWayPoint>());
		doorWayPoints = new List<DuckWayPoint>(doorWayPoint.GetComponentsInChildren<DuckWayPoint>());
	}
	
	public DuckWayPoint GetRandomWayPointIn()
	{
		// Integer Random.Range excludes its upper bound, so the index stays within the list; an
		// empty list would throw here.
		return wayPointsInside[Random.Range(0, wayPointsInside.Count)];
	}
	
	public DuckWayPoint GetRandomWayPointOut()
	{
		return wayPointsOutside[Random.Range(0, wayPointsOutside.Count)];
	}
	
	public DuckWayPoint GetRandomDoorWayPoint()
	{
		return doorWayPoints[Random.Range(0, doorWayPoints.Count)];
	}
}
