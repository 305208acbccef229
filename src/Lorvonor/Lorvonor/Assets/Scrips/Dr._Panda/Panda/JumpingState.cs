/*
 * Airborne state after a ramp trick: entry tells physics a jump began, and every exit plays the
 * landing animation. Landing on ground plays particles and sound, restores ground control and
 * returns to DrivingState. Hitting anything else restores ground control and hands the contact to
 * the shared collision handler, whose interaction may choose the next state.
 */
using UnityEngine;
using System.Collections;

public class JumpingState : PandaState 
{
	private ParticleSystem groundJumpParticle;

	public JumpingState()
	{
		EnterState = EnterJumpingState;
		ExitState = ExitJumpingState;
		DoOnCollisionEnter = OnCollisionEnter;
		groundJumpParticle = ZenleTixPostman.zenleTixPostman.groundJumpParticle;
	}

	public override void InteractPostOfficeSpot ()
	{
		InteractPostOfficeSpotStandard();
	}

	public override void InteractObstacle (ObstacleInteraction obstacleInteraction)
	{
		InteractObstacleStandard (obstacleInteraction);
	}

	public override void InteractTree (TreeInteraction tree)
	{
		InteractTreeStandard (tree);
	}

	private IEnumerator EnterJumpingState()
	{
		pandaPhysicManager.OnEnterJump ();

		yield break;
	}

	private IEnumerator ExitJumpingState()
	{
		pandaAnimationManager.LandAferJump();

		yield return null;
	}

	private void OnCollisionEnter(Collision collision)
	{
		
		if(collision.collider.GetComponent<Ground>())
		{
            
            ZenleTixPostman.zenleTixPostman.PlayGroundParticles();
			pandaPhysicManager.LandAfterJump();
            pandaSoundManager.PlayLandSound();
			pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
			stateMachine.GoToState(PandaStateEnum.DrivingState);

		}else
		{
			// InteractTreeStandard skips making the scooter kinematic while this is still the
			// current state.
			pandaPhysicManager.ChangePhysicsState (PhysicStateEnum.OnGroundControl);
			OnCollisionEnterStandard (collision);
		}
	}
}
