/*
 * Spawning state for the guide behaviour: on entry it spawns the guide, moves to following if the
 * spawn succeeds, and otherwise just finishes Enter.
 */
using UnityEngine;
using System.Collections;

public class GuideSpawningState : IGuideState 
{
	public GuideSpawningState(GuideBehaviour guideBehaviour)
	{
		this.guideBehaviour = guideBehaviour;
		this.update			= new Task(this.Update(), false);
	}

    public override IEnumerator Enter()
    {
        if (guideBehaviour.Spawn())
        {
            guideBehaviour.GoToState(GuideStates.following);
        }
        return base.Enter();
    }

	public override IEnumerator Exit()
	{
		return base.Exit();
	}
}
