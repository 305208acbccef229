/*
 * Drives the guide while it trails the panda: each frame the loop retargets the agent at the panda
 * and updates the tail turn. When the backward detector turns visible, the guide stops and waits;
 * when the player enters its trigger, it starts guiding.
 */
using UnityEngine;
using System.Collections;

public class GuideFollowingState : IGuideState {

    public GuideFollowingState (GuideBehaviour guideBehaviour)
    {
        this.guideBehaviour = guideBehaviour;
        update = new Task(Update(), false);
    }

    public override IEnumerator Enter ()
    {
        guideBehaviour.ListenBackwardVisible(StartWaiting);
        guideBehaviour.OnTargetWithinRange += StartGuiding;
        guideBehaviour.ResumeMoving();
        guideBehaviour.PlayRun();
        return base.Enter();
    }

    public override IEnumerator Exit ()
    {
        update.Stop();
        // These removals mirror what Enter added. The FSM reuses one cached instance per state, so
        // a handler left attached would fire twice on the next entry.
        guideBehaviour.IgnoreBackwardVisible(StartWaiting);
        guideBehaviour.OnTargetWithinRange -= StartGuiding;
        return base.Exit();
    }

    protected override IEnumerator Update ()
    {
        while (true)
        {
            guideBehaviour.UpdateTailMovement();
            guideBehaviour.FollowPanda();
            yield return new WaitForEndOfFrame();
        }
    }

    void StartWaiting ()
    {
        guideBehaviour.StopMoving();
        guideBehaviour.SetToSmallColliderRadius();
        guideBehaviour.GoToState(GuideStates.waiting);
    }

    void StartGuiding ()
    {
        guideBehaviour.GoToState(GuideStates.guiding);
    }
}
