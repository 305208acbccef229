using System;
using System.Collections;

namespace LorleMex
{
	/// <summary>
	/// Decides, a frame after it is first asked, whether this device runs the framework's test mode
	/// (the POSTMAN_TEST_MODE setting is 1), then tells who waits on OnTestModeAllow.
	/// </summary>
	public class CsTestModeManager
	{
		private static CsTestModeManager instance;

		public event Action OnTestModeAllow;

		private bool testModeAllowed;
		private bool testModeEnabled;

		public static CsTestModeManager GetInstance()
		{
			if (instance == null)
			{
				instance = new CsTestModeManager();
				new CsTask(instance.Decide(), true);
			}
			return instance;
		}

		private IEnumerator Decide()
		{
			yield return null;

			testModeEnabled = Environment.GetEnvironmentVariable("POSTMAN_TEST_MODE") == "1";
			testModeAllowed = true;
			if (OnTestModeAllow != null)
			{
				OnTestModeAllow();
			}
		}

		public bool IsTestModeAllowed()
		{
			return testModeAllowed;
		}

		public bool IsTestModeEnabled()
		{
			return testModeEnabled;
		}
	}
}
