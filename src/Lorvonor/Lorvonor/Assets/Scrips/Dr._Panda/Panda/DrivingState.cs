/*
 * Ground riding state. It forwards trigger and collision contacts to the shared handlers, which
 * call back into the Interact overrides here, and it drops to IdleState once the scooter slows
 * down. A ramp met from the front leads to EngagingRampState. An animal watch makes the panda look
 * and ring its bell while the animal waves, until StopInteractAnimalWatch. Leaving the post office
 * area sets a static flag that IdleState reads on its next entry.
 */
using UnityEngine;
using System.Collections;


public class DrivingState : PandaState
{
	const float SpeedPercentageToJumpOnRamp = 0.5f;

	AnimalWatchInteraction currentAnimalWatchInteraction;

	public DrivingState()
    {
        EnterState = EnterDrivingState;
        DoUpdate = Update;
        DoOnTriggerEnter = OnTriggerEnterStandard;
        DoOnTriggerExit = OnTriggerExitStandard;
        DoOnCollisionEnter = OnCollisionEnterStandard;
    }

	public override void InteractObstacle (ObstacleInteraction obstacleInteraction)
    {
        InteractObstacleStandard(obstacleInteraction);
    }

    public override void InteractAnimalMail(IInteraction interaction)
    {
        InteractAnimalMailStandard(interaction);
    }

	public override void InteractTree (TreeInteraction tree)
	{
		InteractTreeStandard (tree);
	}

	public override void InteractPostOfficeSpot ()
	{
		InteractPostOfficeSpotStandard ();
	}

	public override void InteractRamp (IInteraction interaction)
	{
		// The dot product is the cosine between the ramp's forward and the panda's forward, not an
		// angle. A ramp facing straight at the panda gives -1 and is engaged; one facing the same
		// way gives 1 and is ignored.
		Vector3 colliderDirection = interaction.gameObject.transform.forward;
		Vector3 pandaDirection = pandaPhysicManager.transform.InverseTransformDirection(colliderDirection);

		float angle = Vector3.Dot(pandaDirection, Vector3.forward);
		if (angle < 0) {
			stateMachine.GoToState (PandaStateEnum.EngagingRampState);	
		}
	}

	public override void InteractPostOfficeAreaExit ()
	{
		IdleState.hasExitPostofficeArea = true;
	}

	public override void InteractAnimalWatch (IInteraction interaction)
	{
		pandaAnimationManager.LookAtTarget (interaction.transform);
		pandaSoundManager.PlayRingBell();
		// The explicit cast throws if the interaction is not an AnimalWatchInteraction; the
		// reference is kept so StopInteractAnimalWatch can end the wave.
		currentAnimalWatchInteraction = (AnimalWatchInteraction) interaction;
		currentAnimalWatchInteraction.AnimalWaveAtPanda();
	}

	public override void InteractBerryBush (IInteraction interaction)
	{
		interaction.GetComponent<BerryBushInteraction>().PlayDropBerries();
		pandaSoundManager.PlayBushSound();
	}

    public override void StopInteractAnimalWatch ()
    {
		pandaAnimationManager.StopLooking();
        if (currentAnimalWatchInteraction != null)
        {
            currentAnimalWatchInteraction.AnimalStopWaveAtPanda();
        }
    }

    private IEnumerator EnterDrivingState()
    {
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
		yield return null;
    }




	private void Update()
    {
        
		pandaAnimationManager.SetSpeed(pandaPhysicManager.GetScooterSpeed());
		
		// This is the same 0.1 threshold PandaSoundManager uses to stop the riding sound.
		if(pandaPhysicManager.GetScooterSpeed() < 0.1f)
		{
			stateMachine.GoToState(PandaStateEnum.IdleState);
		}
		
    }
}
