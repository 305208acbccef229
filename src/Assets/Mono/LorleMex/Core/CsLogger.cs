using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// The framework's log: silent unless test mode enables it.
	/// </summary>
	public static class CsLogger
	{
		private static bool enabled;

		public static void Enable()
		{
			enabled = true;
		}

		public static void Disable()
		{
			enabled = false;
		}

		public static void Log(string message)
		{
			if (enabled)
			{
				Debug.Log(message);
			}
		}
	}
}
