/*
 * Standing state, left for DrivingState when GroundDirectionControl reports a touch. On entry, if
 * the post office area was left before, trigger-stay contacts are dispatched to interactions for a
 * short window, so objects already overlapping the panda are handled without a new trigger enter.
 */
using UnityEngine;
using System.Collections;


public class IdleState : PandaState
{
    /// <summary>
    /// Set by DrivingState on leaving the post office area and cleared when the state machine is
    /// destroyed.
    /// </summary>
    public static bool hasExitPostofficeArea = false;

    public IdleState()
    {
        EnterState = EnterIdleState;
		ExitState = ExitIdleState;
        DoUpdate = Update;
    }

    private IEnumerator EnterIdleState()
    {
        if (hasExitPostofficeArea)
        {
            DoOnTriggerStay = OnTriggerStay;
        }
        else
        {
            DoOnTriggerStay = DoNothingCollider;
        }


        PandaAnimationManager.pandaAnimationManager.PlayIdle();

        new Task(StopCheckingCollidersAtNextFrame());
        yield return null;
    }

	private IEnumerator ExitIdleState()
	{
        pandaAnimationManager.StopPlayIdle();
		yield return null;
	}


	public override void InteractPostOfficeSpot ()
    {
		InteractPostOfficeSpotStandard ();
    }

	public override void InteractPostOfficeEnter ()
	{
		PandaStateMachine.pandaStateMachine.GoToState (PandaStateEnum.EnterPostOfficeState);
	}

    public override void InteractAnimalMail(IInteraction interaction)
    {
        InteractAnimalMailStandard(interaction);
    }

   

    private void Update()
    {
        if (GroundDirectionControl.groundDirectionControl.isGroundTouched)
        {
            PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.DrivingState);
        }

        
    }

    private void OnTriggerStay(Collider collider)
    {
        OnTriggerStayStandard(collider);
    }

    private IEnumerator StopCheckingCollidersAtNextFrame()
    {
        // Waiting a frame and then a fixed update lets a physics step deliver trigger-stay calls
        // before they are switched off.
        yield return null;
        yield return new WaitForFixedUpdate();
        DoOnTriggerStay = DoNothingCollider;
    }

}
