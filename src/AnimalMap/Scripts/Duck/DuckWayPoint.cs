/*
 * One node of the duck's waypoint graph, with neighbours set in the inspector and an in-use flag
 * that movers set when they claim the point. If a renderer exists, setting InUse also tints its
 * material black when claimed and white when free.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuckWayPoint : MonoBehaviour
{
    [SerializeField]
	private DuckWayPoint[] nearByPoints;
	[SerializeField]
	private DuckWayPoint doorWayPoint;
	
	private bool inUse = false;
	[SerializeField]
	private DuckWayPointType type;

    [HideInInspector]
	public bool InUse
	{
		get{
			return inUse;
		}set{
			Color color;
			
			if(value){
				color = new Color(0, 0, 0, 1);	
			}else{
				color = new Color(1, 1, 1, 1);
			}
			
			if (renderer != null)
			{ 
				renderer.material.SetColor("_Color", color);
			}
			
			inUse = value;
		}
	}
	
	public DuckWayPointType Type
	{
	    get
	    {
	        return type;
	    }
	}
	
	public DuckWayPoint GetNextWayPointRandomly(DuckWayPoint lastWayPoint)
	{
		List<DuckWayPoint> validNearByPoints = new List<DuckWayPoint>(nearByPoints);
		validNearByPoints.Remove(lastWayPoint);
		
		DuckWayPoint pointSelected = null;
		
		// Tries random neighbours, dropping each one found in use, until a free one turns up; if
		// the list empties first, it returns null.
		while(pointSelected == null && validNearByPoints.Count > 0){
			pointSelected = validNearByPoints[Random.Range(0, validNearByPoints.Count)];
			
			if(pointSelected.inUse){
				validNearByPoints.Remove(pointSelected);
				pointSelected = null;
			}
		}
		
		
		return pointSelected;
	}
}
