/*
 * Ramp approach state. On entry it plays the jump sound, prepares the jump animation, detaches
 * ground control, pushes the scooter forward with an impulse and arms a 0.7-second timer. A
 * RampTop trigger before the timer ends picks a trick and moves to JumpingState; if none arrives,
 * the timer lands the panda back in DrivingState. Touching ground also returns to driving, while
 * any other collision goes to SmashingObstacleState.
 */
using UnityEngine;
using System.Collections;

public class EngagingRampState : PandaState {

	private bool hasInteractedToRampTop;
	private Task cancelTask;


    private float rampJumpForce = 13;

	public EngagingRampState()
	{
		EnterState = EnterEngagingRampState;
		ExitState = ExitEngagingRampState;

		DoOnTriggerEnter = OnTriggerEnterStandard;
		DoOnCollisionEnter = OnCollisionEnter;

	}

	public override void InteractPostOfficeSpot ()
	{
		InteractPostOfficeSpotStandard();
	}

	public override void InteractRampTop ()
	{
		hasInteractedToRampTop = true;
		// Values 1, 2 and 3 pick a trick; any other value plays the plain jump.
		int randomTrick = Mathf2.BetterRandomInt (0, 4);
        pandaSoundManager.PlayRandomTrickSound();
		if (randomTrick == 1) {
			pandaAnimationManager.Trick1 ();
		} else if (randomTrick == 2) {
			pandaAnimationManager.Trick2 ();
		} else if (randomTrick == 3) {
			pandaAnimationManager.Trick3 ();
		} else {
			pandaAnimationManager.Jump ();
		}

		stateMachine.GoToState (PandaStateEnum.JumpingState);
	}

	private IEnumerator EnterEngagingRampState()
	{
        pandaSoundManager.PlayJumpSound();
		hasInteractedToRampTop = false;
		pandaAnimationManager.PrepareToJump ();

		pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.EmptyState);

		pandaPhysicManager.AddSingleForceToScooter (Vector3.forward * rampJumpForce, ForceMode.Impulse);

		StartCancelJumpTimer ();
		yield return null;
	}

	private IEnumerator ExitEngagingRampState()
	{
		// Stopping the timer here keeps it from calling ContinueDriving after the state has
		// already been left.
		if (cancelTask != null) {
			cancelTask.Stop ();
			cancelTask = null;
		}
		yield break;
	}
		
	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.GetComponent<Ground>()) {

			pandaAnimationManager.LandAferJump();
			pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
			stateMachine.GoToState (PandaStateEnum.DrivingState);

		} else {
			stateMachine.GoToState (PandaStateEnum.SmashingObstacleState);
		}
	}

	private void StartCancelJumpTimer ()
	{
		// Only one timer runs at a time; a previous one is stopped before the new one replaces it.
		if (cancelTask != null) {
			cancelTask.Stop ();
		}
		cancelTask = new Task (CancelJumpTimer ());

	}
	private IEnumerator CancelJumpTimer ()
	{
		yield return new WaitForSeconds (0.7f);
		if (!hasInteractedToRampTop) {
			ContinueDriving ();
		}
		cancelTask = null;
	}

	private void ContinueDriving ()
	{
		pandaAnimationManager.LandAferJump();
		pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
		stateMachine.GoToState (PandaStateEnum.DrivingState);
	}
}
