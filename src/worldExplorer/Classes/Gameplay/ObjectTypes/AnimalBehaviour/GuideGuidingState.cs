/*
 * Leads the panda to the target animal. Enter plans a path and sends the agent to its last corner.
 * Each frame the loop checks for arrival and switches to waiting; if the forward detector loses
 * visibility first, the guide stops, widens its collider and waits.
 */
using UnityEngine;
using System.Collections;

public class GuideGuidingState : IGuideState {

    /// <summary>
    /// This is compared with a squared distance, so arrival means being within about 2.24 units,
    /// the square root of 5.
    /// </summary>
    const float SQR_CLOSE_DISTANCE = 5.0f;

    public GuideGuidingState (GuideBehaviour guideBehaviour)
    {
        this.guideBehaviour = guideBehaviour;
        update = new Task(Update(), false);
    }

    public override IEnumerator Enter ()
    {
        guideBehaviour.ListenForewardInvisible(StopGuiding);
        guideBehaviour.ShowPath();
        guideBehaviour.PlayRun();
        return base.Enter();
    }

    public override IEnumerator Exit ()
    {
        update.Stop();
        guideBehaviour.IgnoreForewardInvisible(StopGuiding);
        return base.Exit();
    }

    protected override IEnumerator Update ()
    {
        while (true)
        {
            guideBehaviour.UpdateTailMovement();
            if (guideBehaviour.CheckDestinationReached(SQR_CLOSE_DISTANCE))  guideBehaviour.GoToState(GuideStates.waiting);
            yield return new WaitForEndOfFrame();
        }
    }

    void StopGuiding ()
    {
        guideBehaviour.StopMoving();
        guideBehaviour.SetToLargeColliderRadius();
        guideBehaviour.GoToState(GuideStates.waiting);
    }
}
