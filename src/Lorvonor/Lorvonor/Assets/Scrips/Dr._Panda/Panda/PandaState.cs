using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Core of the Finite State Machine. Define what a state must have.
/// </summary>
public class PandaState : IInteractable 
{
	/// <summary>
	/// No-op defaults, so the state machine can call every hook without null checks.
	/// </summary>
	public static void DoNothing(){}

	public static void DoNothingCollider(Collider other){}

	public static void DoNothingCollision(Collision other){}

	public static IEnumerator DoNothingCoroutine(){yield break;}

    /// <summary>
    /// These are read once when the state is constructed. A later change to these singletons is not
    /// seen by existing states.
    /// </summary>
    protected PandaStateMachine stateMachine = PandaStateMachine.pandaStateMachine;
	protected PandaAnimationManager pandaAnimationManager = PandaAnimationManager.pandaAnimationManager;
	protected PandaSoundManager pandaSoundManager = ZenleTixPostman.zenleTixPostman.pandaSoundManager;
	protected PandaPhysicManager pandaPhysicManager = PandaPhysicManager.pandaPhysicManager;

	/// <summary>
	/// The state name.
	/// </summary>
	public PandaStateEnum pandaStateName { get; set; }

	/// <summary>
	/// Executes when the state is entered.
	/// </summary>
    public Func<IEnumerator> EnterState = DoNothingCoroutine;

	/// <summary>
	/// Executes when the state is exited.
	/// </summary>
	public Func<IEnumerator> ExitState = DoNothingCoroutine;

	/// <summary>
	/// Executes every frame when the state is active.
	/// </summary>
	public Action DoUpdate = DoNothing;

	/// <summary>
	/// Executes every frame when the state is active.
	/// </summary>
	public Action DoLateUpdate = DoNothing;

	/// <summary>
	/// Executes every physics update frame when the state is active
	/// </summary>
	public Action DoFixedUpdate = DoNothing;

	/// <summary>
	/// Executes on physics trigger collider enter
	/// </summary>
	public Action<Collider> DoOnTriggerEnter = DoNothingCollider;

	/// <summary>
	/// Executes on physics trigger collider stay
	/// </summary>
	public Action<Collider> DoOnTriggerStay = DoNothingCollider;

	/// <summary>
	/// Executes on physics trigger collider exit
	/// </summary>
	public Action<Collider> DoOnTriggerExit = DoNothingCollider;

	/// <summary>
	/// Executes on physics collider collision
	/// </summary>
	public Action<Collision> DoOnCollisionEnter = DoNothingCollision;

	/// <summary>
	/// Executes on physics trigger collision stay
	/// </summary>
	public Action<Collision> DoOnCollisionStay = DoNothingCollision;

	/// <summary>
	/// Executes on physics trigger collision exit
	/// </summary>
	public Action<Collision> DoOnCollisionExit = DoNothingCollision;

    /// <summary>
    /// Executes the state
    /// </summary>
    public void StartState()
    {
        // The entry coroutine runs in its own Task; the state machine does not wait for it.
        new Task( EnterState());
    }

    protected void OnTriggerEnterStandard(Collider collider)
    {
        IInteraction interaction = collider.GetComponent<IInteraction>();

        // Uses Unity's bool conversion, which is false for a missing or destroyed component.
        if (interaction)
        {
            interaction.ProcessInteractable(this);
        }
    }

    /// <summary>
    /// Same as enter but repeated every physics step while overlapping, so the interaction can be
    /// processed many times.
    /// </summary>
    protected void OnTriggerStayStandard(Collider collider)
    {
        IInteraction interaction = collider.GetComponent<IInteraction>();

        if (interaction)
        {
            interaction.ProcessInteractable(this);
        }
    }

    protected void OnTriggerExitStandard(Collider collider)
    {
        IInteraction interaction = collider.GetComponent<IInteraction>();

        if (interaction)
        {
            interaction.StopProcessInteractable(this);
        }
    }

    /// <summary>
    /// Check for interactions with object on collisionenter
    /// </summary>
    /// <param name="collision"></param>
    protected void OnCollisionEnterStandard(Collision collision)
    {
        IInteraction interaction = collision.collider.GetComponent<IInteraction>();

        if (interaction)
        {
            interaction.ProcessInteractable(this);
        }
    }


	protected void InteractPostOfficeSpotStandard ()
	{
	}

	protected void InteractAnimalMailStandard (IInteraction interaction)
	{
		// The cast throws unless the interaction is an AnimalMailInteraction. A cinematic starts
		// only if the bag holds something for that animal type.
		PostmanAnimal animalReceiver = ((AnimalMailInteraction)interaction).animalReceiver;
		if (Bag.bag.ContainDeliverableFor(animalReceiver.animalType)){
			Cinematic.StartCinematic (Bag.bag.GetDeliverableFor(animalReceiver.animalType));
		}


		
	}

	protected void InteractObstacleStandard (ObstacleInteraction obstacleInteraction)
	{
		// Both straight driving and bounce speed are required. Otherwise the obstacle is passed
		// with no state change, sound or shake.
		if (pandaPhysicManager.GetIsDrivingStraight () && pandaPhysicManager.GetIsEnoughSpeedForBounce ()) {
			
			stateMachine.GoToState(PandaStateEnum.SmashingObstacleState);
            pandaSoundManager.PlayHitObstableSound(obstacleInteraction.obstacleType);
            if (obstacleInteraction is ShakableObstacleInteraction){
                ShakableObstacleInteraction shakableObstacle = (ShakableObstacleInteraction) obstacleInteraction;
                shakableObstacle.Shake();
            }
		}
	}

	protected void InteractTreeStandard (TreeInteraction tree)
	{
		if(pandaPhysicManager.GetIsDrivingStraight () && pandaPhysicManager.GetIsEnoughSpeedForBounce ())
		{
			
			// Kinematic is not set for a hit during a jump. HitTreeState clears it after its delay
			// either way.
			if(!(PandaStateMachine.pandaStateMachine.currentState is JumpingState)){
				pandaPhysicManager.ToggleIsKinematic (true);
			}
			stateMachine.GoToState(PandaStateEnum.HitTreeState);
			tree.DropItemToPandaHead ();
			tree.Shake();
            pandaSoundManager.PlayHitObstableSound(tree.obstacleType);
		}
	}
}
