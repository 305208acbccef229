/*
 * Frozen state: entering hands physics to the empty physics state, and leaving always restores
 * ground control, so the next state starts drivable.
 */
using System.Collections;
public class EmptyState : PandaState 
{
    public EmptyState()
    {
        EnterState = EnterEmptyState;
		ExitState = ExitEmptyState;
    }


	private IEnumerator EnterEmptyState()
    {
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.EmptyState);
		yield return null;
    }

	private IEnumerator ExitEmptyState()
    {
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
		yield return null;
    }
}
