/*
 * Casts a short ray from raycastPoint along the bike's forward direction on raycastLayer and
 * reports whether a wall lies within AvoidenceDistance. The physics manager calls IsFacingWall
 * while steering and holds the steering angles when a wall is found.
 */
using UnityEngine;

public class PandaWallAvoidance : MonoBehaviour 
{

	[SerializeField]
	private Transform pandaBike;
	[SerializeField]
	private Transform raycastPoint;
	
	[SerializeField]
	private LayerMask raycastLayer;
	
	[SerializeField]
	private float AvoidenceDistance=1f;
	[SerializeField]
	private float avoidanceSmooth;
	[SerializeField]
	private float avoidancePower;
	
	private Vector3 hitNormal;
	
	public bool rayHitsWall;
	
	private Quaternion targetAngle;
	
	
	void Start()
	{
	}
		
	
	public bool IsFacingWall()
	{
		rayHitsWall=RaycastToWall();	
		
		return rayHitsWall;
	}
	
	
	private RaycastHit hit;
	
	private bool RaycastToWall()
	{
		rayHitsWall=false;
		
		// Hits on the bike's own transform do not count as a wall.
		if (Physics.Raycast (raycastPoint.position, pandaBike.forward, out hit, AvoidenceDistance,raycastLayer)&&hit.transform!=pandaBike) 
		{
			hitNormal	=	hit.normal*avoidancePower;
			rayHitsWall=true;
		}
		return rayHitsWall;
	}
}
