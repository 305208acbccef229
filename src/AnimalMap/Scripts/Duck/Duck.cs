/*
 * Holds the duck's settings and shared movement state: the waypoint manager, the walk and run
 * speeds, and the current and last waypoints that the duck states read and rewrite as it moves.
 * Awake caches the required AnimalStateMachine.
 */
using UnityEngine;

[RequireComponent(typeof(AnimalStateMachine))]
public class Duck : MonoBehaviour 
{
	[SerializeField] private DuckWayPointManager wayPointManager;
	[HideInInspector] public DuckWayPoint currentWayPoint;
	[HideInInspector] public DuckWayPoint lastWayPoint;
	
	[SerializeField] private float	walkSpeed = 1.0f;
	[SerializeField] private float runSpeed = 5.0f;
	
	public AnimalStateMachine animalStateMachine { get; private set; }

	public DuckWayPointManager WayPointManager { 
		get { return wayPointManager; }
	} 
	
	public float WalkSpeed {
		get { return walkSpeed; }
	}
	
	public float RunSpeed {
		get { return runSpeed; }	
	}
	
	
	void Awake () {
		animalStateMachine = GetComponent<AnimalStateMachine>();
	}
}
