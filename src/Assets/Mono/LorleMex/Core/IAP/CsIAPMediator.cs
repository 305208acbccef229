using System;

namespace LorleMex
{
	/// <summary>
	/// Where the game and the in-app purchase part of the framework meet: whether a parent allowed purchases,
	/// how to ask for the parents lock, whether a dialog covers the screen, and the purchase UI's animations
	/// (none in this game: no purchase UI registers one).
	/// </summary>
	public static class CsIAPMediator
	{
		public static event Action OnAnimationInterfaceSet;

		private static ICsTracking tracking;
		private static bool allowedByParent;
		private static bool testMode;
		private static CheckScreenCoveringFunction checkCsCoveringScreen;
		private static Action<Action, Action> showParentsLock;
		private static ICsIAPAnimation animationInterface;

		public static void SetTrackingInterface(ICsTracking trackingInterface)
		{
			tracking = trackingInterface;
		}

		public static void SetAllowedByParent(bool allowed)
		{
			allowedByParent = allowed;
		}

		public static void SetCheckCsCoveringScreenFunction(CheckScreenCoveringFunction function)
		{
			checkCsCoveringScreen = function;
		}

		public static void SetShowParentsLockFunction(Action<Action, Action> function)
		{
			showParentsLock = function;
		}

		public static void EnableTestMode()
		{
			testMode = true;
		}

		public static ICsIAPAnimation GetIAPAnimationInterface()
		{
			return animationInterface;
		}

		/// <summary>
		/// The purchase UI covers the screen while it is shown; this game has none.
		/// </summary>
		public static bool IsIAPCoveringScreen()
		{
			return false;
		}
	}
}
