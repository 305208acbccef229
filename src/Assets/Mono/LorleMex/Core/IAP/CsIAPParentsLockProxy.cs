using System;

namespace LorleMex
{
	/// <summary>
	/// Puts a purchase behind the parents lock: the purchase goes on only when the lock is solved.
	/// </summary>
	public class CsIAPParentsLockProxy : ICsParentsLockUnlockable
	{
		private Action callback;
		private Action failCallback;

		public CsIAPParentsLockProxy(Action callback, Action failCallback)
		{
			this.callback = callback;
			this.failCallback = failCallback;
		}

		public void OnOpen()
		{
			if (callback != null)
			{
				callback();
			}
		}

		public void OnTryingToOpen()
		{
		}

		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
			if (failCallback != null)
			{
				failCallback();
			}
		}

		public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
			OnOpen();
		}
	}
}
