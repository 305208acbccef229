/*
 * Drives one duck through walk, run and swim behaviours, each a DuckState component stored in a
 * dictionary keyed by DuckStatesEnum. Initialize subscribes to the escape trigger's panda enter
 * and exit events and runs InitState on each registered state, while Activate and Deactivate
 * switch per-frame work and the animator on and off. A state change runs as a coroutine that
 * completes the old state's exit before the new state's enter. Update and the trigger callbacks
 * skip the state while that coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DuckStateMachine : MonoBehaviour
{
	public DuckStates states;
	public DuckStatesEnum stateOnStart;
	public DuckMoveAreasManager duckMoveAreasManager;
	public Animator animator;
	public DuckEscapeTrigger escapeTrigger;
	public Transform model;
	public bool duckAbleToWalk;
	public float depthInWater = 0.1f;
	
	[HideInInspector]
	public bool canWalk = true;
	
	//internal variables.
	[HideInInspector]
	public bool pandaInEscapeArea;
	Dictionary<DuckStatesEnum, DuckState> duckStatesCollection;
	DuckStatesEnum nextState;
	public DuckState currentState;
	Transform myTransform;
	bool isChanginState;
	bool initialized;
	bool isActive;
	Vector3 defaultPosition;

	
	/// <summary>
	/// Caches the transform and the spawn position that Activate restores. Initialize repeats this
	/// guard, so whichever method runs first records the position.
	/// </summary>
	void Start()
	{
		if (myTransform == null)
		{
			myTransform = transform;
			defaultPosition = myTransform.position;
		}
	}

	public void Initialize()
	{
		if (!initialized)
		{
			if (myTransform == null)
			{
				myTransform = transform;
				defaultPosition = myTransform.position;
			}
			
			initialized = true;
			escapeTrigger.OnPandaEnterArea += OnPandaEnterArea;
			escapeTrigger.OnPandaExitArea += OnPandaExitArea;
			escapeTrigger.Init();
			
			// Only Walk, Run and Swim are registered, so passing any other DuckStatesEnum value to
			// ChangeState makes the lookup in DoChangeState throw.
			duckStatesCollection = new Dictionary<DuckStatesEnum, DuckState>();
			duckStatesCollection.Add(DuckStatesEnum.Walk, states.walkState);
			duckStatesCollection.Add(DuckStatesEnum.Run, states.runState);
			duckStatesCollection.Add(DuckStatesEnum.Swim, states.swimState);
			InitStates();
			
			// Walking is allowed only when the move-area manager has a walk-area collection
			// assigned.
			canWalk = duckMoveAreasManager.walkAreas != null;
			
			ChangeState(stateOnStart);
		}
	}
	
	void InitStates()
	{
		foreach(KeyValuePair<DuckStatesEnum, DuckState> duckStatePair in duckStatesCollection)
		{
			duckStatePair.Value.InitState();
		}
	}
	
	public void Activate()
	{
		Initialize();
		isActive = true;
		
		if (duckAbleToWalk)
		{
			myTransform.position = defaultPosition;
			ChangeState(DuckStatesEnum.Walk);
		}
		else
		{
			ChangeState(DuckStatesEnum.Swim);
		}
		
		animator.enabled = true;
	}
	
	public void Deactivate()
	{
		isActive = false;
		if (currentState != null)
		{
			currentState.StopState();
		}
		
		animator.enabled = false;
	}
	
	void Update()
	{
		if (isActive)
		{
			if (currentState != null && !isChanginState)
			{
				currentState.DoUpdate();
			}

			escapeTrigger.SetPosition(myTransform.position);
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (!isChanginState && currentState != null)
		{
			currentState.OnTriggerEnter(collider);
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if (!isChanginState && currentState != null)
		{
			currentState.OnTriggerExit(collider);
		}
	}
	
	
	void OnPandaEnterArea()
	{
		pandaInEscapeArea = true;
		// A panda entering the area switches Update back on, even after Deactivate.
		isActive = true;
		
		if (currentState != null)
		{
			currentState.HandleOnPandaEnterArea();
		}
	}
	
	void OnPandaExitArea()
	{
		pandaInEscapeArea = false;
		if (currentState != null)
		{
			currentState.HandleOnPandaExitArea();
		}
	}
	
	public void ChangeState(DuckStatesEnum newState)
	{
		// A request made while a transition is running is ignored, so the first request holds
		// until DoChangeState finishes.
		if (!isChanginState)
		{
			nextState = newState;
			StartCoroutine("DoChangeState");
		}
	}
	
	IEnumerator DoChangeState()
	{
		isChanginState = true;
		
		// On the first change currentState is null, so no exit step runs.
		if (currentState != null)
		{
			yield return StartCoroutine(currentState.OnExitState());
		}
		
		currentState = duckStatesCollection[nextState];
		yield return StartCoroutine(currentState.OnEnterState());
		
		isChanginState = false;
	}
	
	/// <summary>
	/// Lowers the model by depthInWater in local space, and ReturnModelPosition adds the same
	/// amount back, so the two calls must pair up. With a depth of 0.1, a model at y 0 goes to -0.1
	/// and then back to 0, but two sinks followed by one return leave it at -0.1.
	/// </summary>
	public void SinkModelToWater()
	{
		Vector3 modelPosition = model.transform.localPosition;
		modelPosition.y -= depthInWater;
		model.transform.localPosition = modelPosition;
	}
	
	public void ReturnModelPosition()
	{
		Vector3 modelPosition = model.transform.localPosition;
		modelPosition.y += depthInWater;
		model.transform.localPosition = modelPosition;
	}
	
	
	#region internal types
	[System.Serializable]
	public class DuckStates
	{
		public DuckState walkState;
		public DuckState runState;
		public DuckState swimState;
		public DuckState walkIdle;
		public DuckState swimIdle;
	}
	#endregion
}
