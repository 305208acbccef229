/*
 * Panda state for hitting an obstacle. On entry it knocks the scooter backwards, plays the bump
 * animation and switches back to the driving state one second later.
 */
using System.Collections;
using UnityEngine;

public class SmashingObstacleState : PandaState 
{
	public SmashingObstacleState()
	{
		EnterState += OnEnterSmashingObstacleState;
	}
	
	//Post Office Callback
	public override void InteractPostOfficeSpot()
	{
		InteractPostOfficeSpotStandard();
	}
	
	private IEnumerator OnEnterSmashingObstacleState()
	{
		// BumpPandaBackwards also sets the physics state to EmptyState, so steering and throttle
		// stop for the length of the wait.
		pandaPhysicManager.BumpPandaBackwards();
		pandaAnimationManager.Bump();
		
		new Task(ReturnDriving(1f), true);
		yield return null;		
	}
	
	private IEnumerator ReturnDriving(float delay)
	{
		yield return new WaitForSeconds(delay);
		stateMachine.GoToState(PandaStateEnum.DrivingState);
	}
}
