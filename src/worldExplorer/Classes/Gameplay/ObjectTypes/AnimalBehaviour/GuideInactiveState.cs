/*
 * On entry, SetInactive finds the FSM already set to inactive, so it clears the animal, disables
 * the agent and returns the guide to its despawn position.
 */
using UnityEngine;
using System.Collections;

public class GuideInactiveState : IGuideState {

    public GuideInactiveState (GuideBehaviour guideBehaviour)
    {
        this.guideBehaviour = guideBehaviour;
        update = new Task(Update(), false);
    }
    
    public override IEnumerator Enter ()
    {
        Debug.Log("Enter in INACTIVE State");
        guideBehaviour.SetInactive();
        return base.Enter();
    }
}
