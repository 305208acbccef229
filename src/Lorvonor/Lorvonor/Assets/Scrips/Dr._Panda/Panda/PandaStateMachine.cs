/*
 * Singleton finite state machine on the panda. It caches one instance per state and forwards
 * Unity's update, trigger and collision callbacks to the current state's delegates. GoToState
 * records the target and runs the current state's exit coroutine; only when that exit finishes
 * does OnStateExit make the target current and start its entry coroutine. Code after a GoToState
 * call therefore keeps running in the old state, and callbacks meanwhile still reach the old
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manage Scooter behaviors by State.
/// </summary>
public class PandaStateMachine : MonoBehaviour
{

    public static PandaStateMachine pandaStateMachine { get; private set; }

    public PandaState currentState { get; private set; }

    public PandaState previousState { get; private set; }

    public PandaState nextState { get; private set; }

    public PandaState defaultState { get; private set; }

    private Dictionary<PandaStateEnum, PandaState> pandaStateCache = new Dictionary<PandaStateEnum, PandaState>();

    private void Awake()
    {
        if (pandaStateMachine == null)
        {
            pandaStateMachine = this;
        }
        else
        {
            Debug.Log("PandaStateMachine : The component PandaStateMachine already exists");
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    private void OnDestroy(){
        if (pandaStateMachine == this){
            pandaStateMachine = null;
            // Resetting the static idle flag here keeps a reloaded scene from starting with it
            // set.
            IdleState.hasExitPostofficeArea = false;
        }
    }

    private void Start()
    {
        InitStates();
        // The collider is enabled only after the states exist, so no trigger or collision arrives
        // before there is a current state.
        GetComponent<Collider>().enabled = true;
    }

	public void InitStates ()
	{
      
		EmptyState aEmptyState = (EmptyState)PandaStateFactory.CreatePandaState (PandaStateEnum.EmptyState);
		pandaStateCache.Add (PandaStateEnum.EmptyState, aEmptyState);
		// EmptyState becomes current without being entered. Going to the default therefore runs
		// EmptyState's exit, which restores ground-control physics, and then enters IdleState.
		currentState = aEmptyState;

		IdleState idleState = (IdleState)PandaStateFactory.CreatePandaState (PandaStateEnum.IdleState);
		pandaStateCache.Add (PandaStateEnum.IdleState, idleState);

		EngagingRampState engagingRampState = (EngagingRampState)PandaStateFactory.CreatePandaState (PandaStateEnum.EngagingRampState);
        pandaStateCache.Add (PandaStateEnum.EngagingRampState, engagingRampState);

		JumpingState jumpingState = (JumpingState)PandaStateFactory.CreatePandaState (PandaStateEnum.JumpingState);
		pandaStateCache.Add (PandaStateEnum.JumpingState, jumpingState);

        SetDefaultState(idleState);

		GoToDefaultState ();
	}

	/// <summary>
	/// Sets the default state.
	/// </summary>
	/// <param name="aState">State.</param>
	private void SetDefaultState (PandaState aState)
	{
		if (aState == null) {
			Debug.LogError ("FSM Error: Null reference is not allowed");
			return;
		}
		defaultState = aState;
	}

	/// <summary>
	/// Switch to default state
	/// </summary>
	public void GoToDefaultState ()
	{
		if (defaultState != null) {
			if (currentState != defaultState) {
				GoToState (defaultState.pandaStateName);
			}
		} else {
            Debug.LogWarning("FSM Warning: Default state is not set!");
		}
	}

    /// <summary>
    /// Change to the specified state.
    /// </summary>
    /// <param name="pandaStateName">New state</param>
	public void GoToState (PandaStateEnum pandaStateName)
    {
		// States not pre-created in InitStates are built on first request and reused afterwards. A
		// name the factory cannot build caches null, so every request for it falls back to the
		// default state.
		if (pandaStateCache.ContainsKey (pandaStateName))
			nextState = pandaStateCache [pandaStateName];
		else {
			nextState = PandaStateFactory.CreatePandaState (pandaStateName);
			pandaStateCache.Add (pandaStateName, nextState);
		} 

        StopCurrentState();
    }

    public void ResetDrivingState(){

        // Only a DrivingState that has been created can hold an animal watch to stop.
        if (pandaStateCache.ContainsKey (PandaStateEnum.DrivingState)){
            PandaState aState = pandaStateCache [PandaStateEnum.DrivingState];
            aState.StopInteractAnimalWatch();

        }
    }

    /// <summary>
    /// Stop current state
    /// </summary>
    private void StopCurrentState ()
    {
        Task aTask = new Task (currentState.ExitState (), false);

        // Several states asked for before the exit ends: the first exit to end starts the last one asked for, later exits are stale.
        PandaState exitingState = currentState;
        aTask.Finished += manual => { if (currentState == exitingState) OnStateExit (manual); };

        aTask.Start ();
    }


    private void OnStateExit (bool manual)
    {
        // A null target comes from a name the factory could not build.
        if (nextState != null) {
            previousState = currentState;

            currentState = nextState;

            currentState.StartState ();
        } else {
			GoToDefaultState ();
			Debug.LogWarning ("FSM Failed go to state. Going to DefaultState");
        }
    }

    private void Update()
    {
        // currentState is set during Start, which Unity runs before the first Update, so these
        // per-frame calls skip the null check.
        currentState.DoUpdate();
    }

    private void FixedUpdate()
    {
        currentState.DoFixedUpdate();
    }

    private void LateUpdate()
    {
        currentState.DoLateUpdate();
    }

    private void OnTriggerEnter(Collider aCollider)
    {
        if (currentState != null)
        {
            currentState.DoOnTriggerEnter(aCollider);
        }
    }

    private void OnTriggerStay(Collider aCollider)
    {
        if (currentState != null)
        {
            currentState.DoOnTriggerStay(aCollider);
        }
    }

    private void OnTriggerExit(Collider aCollider)
    {
        if (currentState != null)
        {
            currentState.DoOnTriggerExit(aCollider);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (currentState != null)
        {
            currentState.DoOnCollisionEnter(collision);
        }

    }
}
