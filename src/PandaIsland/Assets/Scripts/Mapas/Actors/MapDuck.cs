/*
 * Runs a duck through four states using a DuckMove mover and DuckObstacleAvoidance steering.
 * OnGround walks to random walking-area points at random intervals. After a random ground time,
 * the duck walks to the nearest swimming-area point as GoingToPond. A player entering the
 * DuckAvoidanceCollider switches any non-swimming duck to Escaping, which runs toward the nearest
 * swimming area each frame. Swimming starts only when EnteredWaterEntyTrigger is called, and after
 * a random pond time the duck returns to the ground.
 */
using UnityEngine;

public class MapDuck : MonoBehaviour 
{
	public enum MapDuckStates 
	{
		OnGround,
		GoingToPond,
		Escaping,
		Swiming
	}
	
	public MapDuckStates state;

	[SerializeField]
	private DuckMoveFrequencyProperties walkFrequency;
	[SerializeField]
	private DuckMoveFrequencyProperties swimFrequency;

	[SerializeField]
	private DuckMoveProperties walkingProperties;
	[SerializeField]
	private DuckMoveProperties runningProperties;
	[SerializeField]
	private DuckMoveProperties swimmingProperties;

	[SerializeField]
	private DuckMoveArea walkingArea;

	[SerializeField]
	private DuckMoveArea swimmingArea;

	[SerializeField]
	private DuckMoveFrequencyProperties maxTimeOnGround;

	[SerializeField]
	private DuckMoveFrequencyProperties maxTimeOnPond;
	
	private DuckMove duckMove;
	private DuckObstacleAvoidance duckObstacleAvoidance;
	private DuckAvoidanceCollider duckAvoidanceCollider;

	// ----- timers
	private float timeLastUpdateDirection = 0;
	private Vector3 targetMovePosition;
	private Transform myTransform;
	private float timeEnteredOnGround = 0;
	private float timeEnteredOnPond = 0;

	private Transform pursuer;
	private float secondsToNextMove = 0 ;
	private float secondsToChangeArea = 0;
	private Vector3 moveDirection;
	private Transform runTarget;

	// Use this for initialization
	void Start () 
	{
		// The null check makes setup and event subscription happen once even if Start runs again,
		// so handlers are not added twice.
		if(duckMove == null)
		{
			duckMove = GetComponentInChildren<DuckMove>();
			duckMove.OnArrivedTarget += this.OnArrivedTargetPosition;
			duckObstacleAvoidance = GetComponentInChildren<DuckObstacleAvoidance>();
			duckAvoidanceCollider = GetComponentInChildren<DuckAvoidanceCollider>();
			duckAvoidanceCollider.OnPlayerEntered += this.OnStartEscape;
			myTransform = transform;
		}
		duckMove.Toggle(true);
		// The first ground stint lasts a random time between maxTimeOnGround.min and max.
		secondsToChangeArea = UnityEngine.Random.Range(maxTimeOnGround.min,maxTimeOnGround.max);
		timeEnteredOnPond = Time.time;
		timeEnteredOnGround = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(state)
		{
			case MapDuckStates.OnGround:
				GroundUpdate();
				break;
			case MapDuckStates.Swiming:
				SwimmingUpdate();
				break;
			case MapDuckStates.Escaping:
				EscapeUpdate();
				break;
		}
	}

	void OnStartEscape()
	{
		// The test passes for every state except Swiming, so a swimming duck ignores the player
		// and an escaping duck re-enters Escaping.
		if(state == MapDuckStates.Escaping || state != MapDuckStates.Swiming)
		{
			ChangeState(MapDuckStates.Escaping);
		}
	}

	public void EnteredWaterEntyTrigger()
	{
		if(state != MapDuckStates.Swiming)
		{
			StartSwimming();
		}
	}
	
	public void PandaExitedArea()
	{
	}

	private void GroundUpdate()
	{
		// This fires once the time since the last target exceeds secondsToNextMove: a target set
		// at 10 s with a 3 s wait gives a new target after 13 s.
		if(Time.time - secondsToNextMove > timeLastUpdateDirection )
		{
			targetMovePosition = walkingArea.GetRandomPositionFromAreas();
			moveDirection = duckObstacleAvoidance.GetDirection(targetMovePosition) ;
			duckMove.Toggle(true);
			duckMove.SetTarget(targetMovePosition);
			duckMove.MoveToDirection(moveDirection,walkingProperties.moveSpeed,walkingProperties.turnSpeed,walkingProperties.accelerationSpeed);
			timeLastUpdateDirection = Time.time;
			secondsToNextMove = UnityEngine.Random.Range(walkFrequency.min,walkFrequency.max);
		}
		// secondsToChangeArea counts from timeEnteredOnGround, which ChangeState sets only when
		// entering OnGround from another state.
		if(Time.time - secondsToChangeArea > timeEnteredOnGround && state == MapDuckStates.OnGround)
		{
			GotoPond();
		}
	}

	private void SwimmingUpdate()
	{
		if(Time.time - secondsToNextMove > timeLastUpdateDirection )
		{

			targetMovePosition = swimmingArea.GetRandomPositionFromAreas();
			// The target keeps the duck's current height, so swimming moves only horizontally.
			targetMovePosition.y = duckMove.GetPosition().y;
			duckMove.Toggle(true);
			duckMove.SetTarget(targetMovePosition);
			duckMove.MoveTo(targetMovePosition,swimmingProperties.moveSpeed,swimmingProperties.turnSpeed,swimmingProperties.accelerationSpeed);
			timeLastUpdateDirection = Time.time;
			secondsToNextMove = UnityEngine.Random.Range(swimFrequency.min,swimFrequency.max);
		}
		if(Time.time - secondsToChangeArea > timeEnteredOnPond) 
		{
			GotoGround();
		}
	}

	private void EscapeUpdate()
	{
		// The nearest area and the avoidance direction are recomputed every frame as the duck
		// moves, and escape lasts until EnteredWaterEntyTrigger starts swimming.
		runTarget = swimmingArea.GetNearestArea(duckMove.GetPosition()) ;
		moveDirection = duckObstacleAvoidance.GetDirection(runTarget.position) ;
		duckMove.SetTarget(runTarget.position);
		duckMove.Toggle(true);
		duckMove.MoveToDirection(moveDirection,runningProperties.moveSpeed,runningProperties.turnSpeed,runningProperties.accelerationSpeed);
	}

	private void GotoPond()
	{
		// GoingToPond has no per-frame update and no movement-mode case, so the duck keeps its
		// current mode and walks to the pond entry until EnteredWaterEntyTrigger is called.
		ChangeState(MapDuckStates.GoingToPond);
		Vector3 pondEntry = swimmingArea.GetNearestArea(duckMove.GetPosition()).position ;
		duckMove.Toggle(true);
		duckMove.MoveTo(pondEntry,walkingProperties.moveSpeed,walkingProperties.turnSpeed,walkingProperties.accelerationSpeed);
	}

	private void GotoGround()
	{
		ChangeState(MapDuckStates.OnGround);
		Vector3 groundEntry = walkingArea.GetNearestArea(duckMove.GetPosition()).position ;
		// This restores the gravity that StartSwimming turned off.
		duckMove.ToggleGravity(true);
		secondsToChangeArea = UnityEngine.Random.Range(maxTimeOnGround.min,maxTimeOnGround.max);
		duckMove.MoveTo(groundEntry,walkingProperties.moveSpeed,walkingProperties.turnSpeed,walkingProperties.accelerationSpeed);
	}

	private void OnArrivedTargetPosition()
	{
		// Movement stays off until the next timer tick or state action toggles it back on.
		duckMove.ResetMove();
		duckMove.Toggle(false);
	}

	private void StartSwimming()
	{
		ChangeState(MapDuckStates.Swiming);
		timeEnteredOnPond = Time.time;
		targetMovePosition = swimmingArea.GetRandomPositionFromAreas();
		duckMove.Toggle(true);
		duckMove.ToggleGravity(false);
		duckMove.MoveTo(targetMovePosition,swimmingProperties.moveSpeed,swimmingProperties.turnSpeed,swimmingProperties.accelerationSpeed);
		// The pond stint length comes from maxTimeOnPond and replaces the ground duration.
		secondsToChangeArea = UnityEngine.Random.Range(maxTimeOnPond.min,maxTimeOnPond.max);
	}

	private void ChangeState(MapDuckStates newState)
	{
		if(state != MapDuckStates.OnGround && newState == MapDuckStates.OnGround)
		{
			timeEnteredOnGround = Time.time;
		}
		state = newState;
		switch(state)
		{
			case MapDuckStates.OnGround:
				duckMove.ChangeMovementMode(DuckMove.DukcMovementMode.MoveToPosition);
			break;
			case MapDuckStates.Escaping:
				duckMove.ChangeMovementMode(DuckMove.DukcMovementMode.MoveToDirection);
			break;
			case MapDuckStates.Swiming:
				duckMove.ChangeMovementMode(DuckMove.DukcMovementMode.MoveToPosition);
			break;
		}
		// Resetting this makes the next wander target wait a full secondsToNextMove from the state
		// change.
		timeLastUpdateDirection = Time.time;
	}
}
