/*
 * Waiting state: Enter subscribes to the behaviour's invisible-forward and target-in-range signals
 * and plays the wait animation, and Exit stops the update task and removes both handlers. While
 * running, the loop keeps the guide staring at the panda, moves the tail and switches to guiding
 * when the behaviour reports it must prevent overtaking.
 */
using UnityEngine;
using System.Collections;


public class GuideWaitingState : IGuideState 
{
	public GuideWaitingState(GuideBehaviour guideBehaviour)
	{
		this.guideBehaviour = guideBehaviour;
		this.update			= new Task(this.Update(), false);
	}

	public override IEnumerator Enter()
	{
        guideBehaviour.ListenForewardInvisible(this.StartFollowing);
        guideBehaviour.OnTargetWithinRange			+= this.StartGuiding;
        guideBehaviour.PlayWait();

		return base.Enter();
	}

	public override IEnumerator Exit()
	{
        // The same method groups used in Enter are removed here, so a later waiting state does not
        // receive duplicate callbacks.
        update.Stop();
        guideBehaviour.IgnoreForewardInvisible(this.StartFollowing);
        guideBehaviour.OnTargetWithinRange			-= this.StartGuiding;
		return base.Exit();
	}

	/// <summary>
	/// This hides rather than overrides the base Update, so the constructor's call binds the task
	/// to this loop.
	/// </summary>
	protected new IEnumerator Update()
	{
		while (true)
		{
			guideBehaviour.StareAtPanda();
			guideBehaviour.UpdateTailMovement();

            if (guideBehaviour.PreventFromOvertaking())
            {
                guideBehaviour.GoToState(GuideStates.guiding);
            }

			yield return new WaitForEndOfFrame();
		}
	}

	private void StartFollowing()
	{	
		guideBehaviour.GoToState(GuideStates.following);
	}

	private void StartGuiding()
	{	
		guideBehaviour.GoToState(GuideStates.guiding);
	}
}
