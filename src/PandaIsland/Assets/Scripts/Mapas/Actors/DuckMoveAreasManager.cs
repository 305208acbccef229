/*
 * Supplies random duck destinations from two sets of DuckAgentArea children, one for walking and
 * one for swimming. Each query initializes lazily and picks a random area. It then picks a point
 * in the square of half-width radius around that area and snaps the point onto the NavMesh,
 * restricted to the matching layer.
 */
using UnityEngine;
using System;

public class DuckMoveAreasManager : MonoBehaviour 
{
	private const float walkRadius = 0.5f;
	public GameObject walkAreas ;
	public GameObject swimAreas ;
	
	private DuckAgentArea[] walkAgentAreas ;
	private DuckAgentArea[] swimAgentAreas ;

	private bool initialized = false;
	private int groundNavMeshLayer;
	private int riverNavMeshLayer;
	private Vector3 hitPosition;
	private Vector3 randomTarget;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	private void Initialize()
	{
		if(!initialized)
		{
			// NavMesh.SamplePosition takes a bit mask, so each layer index is shifted into a
			// single-bit mask.
			groundNavMeshLayer = 1<<NavMesh.GetNavMeshLayerFromName("Squirrel");
			riverNavMeshLayer = 1<<NavMesh.GetNavMeshLayerFromName("Water");
			if(groundNavMeshLayer < 0 || riverNavMeshLayer < 0)
			{
				Debug.LogError("ERROR: NavMesh Layer does not exsist") ;
			}
			if(walkAreas != null)
			{
				walkAgentAreas = walkAreas.GetComponentsInChildren<DuckAgentArea>();
			}
			if(swimAreas != null)
			{
				swimAgentAreas = swimAreas.GetComponentsInChildren<DuckAgentArea>();
			}
			initialized = true;
		}
	}

	public Vector3 GetRandomWalkTargetPosition()
	{
		Initialize();
		Vector3 target = Vector3.zero;
		if(walkAreas != null)
		{
			target = GetRandomPosition(walkAgentAreas,groundNavMeshLayer);
		}
		return target;
	}


	public Vector3 GetRandomSwimTargetPosition()
	{
		Initialize();
		Vector3 target = Vector3.zero;
		target = GetRandomPosition(swimAgentAreas,riverNavMeshLayer);
		return target;
	}

	public Vector3 GetPathToWater()
	{
		Initialize();
		DuckAgentArea area = GetRandomAgentArea(swimAgentAreas);
		// The swim area's centre is returned as is, without NavMesh sampling.
		return area.transform.position;
	}

	private Vector3 GetRandomPosition(DuckAgentArea[] areas,int layerIndex)
	{
		DuckAgentArea area = GetRandomAgentArea(areas);
		randomTarget = GetRandomPositionInArea(area);
		NavMeshHit navMeshHit  = new NavMeshHit();
		hitPosition = Vector3.zero;
		// If nothing on the masked NavMesh lies within 0.5 units, Vector3.zero is returned, and
		// DuckState treats zero as no destination.
		if(NavMesh.SamplePosition(randomTarget,out navMeshHit,walkRadius,layerIndex))
		{
			hitPosition = navMeshHit.position;
		}
		return hitPosition;
	}

	private DuckAgentArea GetRandomAgentArea(DuckAgentArea[] areas)
	{
		// The integer overload excludes the upper bound, so indices run from 0 to Length-1; an
		// empty array throws here.
		int r = UnityEngine.Random.Range(0,areas.Length);
		return areas[r];
	}

	private Vector3 GetRandomPositionInArea(DuckAgentArea area)
	{
		float radius= area.radius;
		Vector3 randomPosition = area.transform.position;
		
		// For an area at (10,0,5) with radius 2, x falls in [8,12] and z in [3,7], while y stays
		// at the area's height.
		randomPosition.x = UnityEngine.Random.Range(randomPosition.x - radius,randomPosition.x + radius);
		randomPosition.z = UnityEngine.Random.Range(randomPosition.z - radius,randomPosition.z + radius);
		return randomPosition;
	}
}
