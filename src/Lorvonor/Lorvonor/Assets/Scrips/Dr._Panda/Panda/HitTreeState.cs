/*
 * Tree bump state: it freezes physics and plays the bump animation. After one second it clears the
 * kinematic flag the tree hit may have set and requests DrivingState.
 */
using UnityEngine;
using System.Collections;

public class HitTreeState : PandaState
{
	public HitTreeState()
	{
		EnterState += OnEnterHitTreeState;
	}

	public override void InteractPostOfficeSpot ()
	{
		InteractPostOfficeSpotStandard ();
	}

	private IEnumerator OnEnterHitTreeState ()
	{
		 pandaPhysicManager.ChangePhysicsState (PhysicStateEnum.EmptyState);
		pandaAnimationManager.Bump ();
		new Task (ContinueDriving (1));
		yield return null;
	}

	private IEnumerator ContinueDriving (float delay)
	{
		yield return new WaitForSeconds (delay);
		pandaPhysicManager.ToggleIsKinematic (false);

		stateMachine.GoToState (PandaStateEnum.DrivingState);
	}
}
