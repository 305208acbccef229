/*
 * Receives open attempts, openings, and lock or unlock events from a parents lock screen.
 */
namespace LorleMex
{
	public interface ICsParentsLockUnlockable
	{
		void OnOpen();
		void OnTryingToOpen();
		
		void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen);
		void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen);
	}
}
