/*
 * Runs while the agent heads to the escape point that Leave chose. Each frame it updates the tail
 * turn, and once the guide leaves the viewport it switches the FSM to inactive.
 */
using UnityEngine;
using System.Collections;

public class GuideLeavingState : IGuideState {

    public GuideLeavingState (GuideBehaviour guideBehaviour)
    {
        this.guideBehaviour = guideBehaviour;
        update = new Task(Update(), false);
    }

    public override IEnumerator Enter ()
    {
        Debug.Log("Enter in LEAVING State");
        guideBehaviour.PlayRun();
        return base.Enter();
    }

    public override IEnumerator Exit ()
    {
        update.Stop();
        return base.Exit();
    }

    protected override IEnumerator Update ()
    {
        while (true) {
            guideBehaviour.UpdateTailMovement();
            if (IsAnimalOffScreen()) Despawn();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// This tests the guide's own position, not the animal's, against the viewport widened by a
    /// 0.05 margin.
    /// </summary>
    bool IsAnimalOffScreen ()
    {
        return !guideBehaviour.IsGuideOnScreen();
    }

    void Despawn ()
    {
        guideBehaviour.GoToState(GuideStates.inactive);
    }
}
