/*
 * Freezes scooter physics and loads the post office level on entry; it sets no handlers and never
 * leaves by itself.
 */
using System.Collections;

public class EnterPostOfficeState : PandaState
{
	public EnterPostOfficeState()
    {
		EnterState = EnterEnterPostOfficeState;
    }


		private IEnumerator EnterEnterPostOfficeState()
    {
        pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.EmptyState);
        PostmanLoader.LoadLevel(PostmanLoader.LevelType.PostOfficeLevel);
		yield return null;
    }
}
