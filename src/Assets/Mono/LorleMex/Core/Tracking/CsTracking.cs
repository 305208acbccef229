/*
 * Starts one analytics session with the key matching the deployment platform and forwards events
 * to the analytics agent. The agent's third argument tells whether an event is timed, so
 * StartTimedEvent opens an event that StopTimedEvent ends by name.
 */
using System.Collections.Generic;

namespace LorleMex
{
	/// <summary>
	/// The framework's usage tracking: sends events to the analytics service with the key of this build's store.
	/// </summary>
	public static class CsTracking
	{
		public class Config
		{
			public string amazonKey;
			public string iosKey;
			public string samsungKey;
			public string officeKey;
			public string googleKey;
		}

		private static bool initialized;

		public static void Initialize(Config config)
		{
			// Only the first call starts a session; later configs are ignored.
			if (initialized)
			{
				return;
			}
			initialized = true;
			FlurryAgent.StartSession(GetKey(config));
		}

		private static string GetKey(Config config)
		{
			switch (PlatformChecker.GetPlatform())
			{
				case DeploymentPlatform.Apple:
					return config.iosKey;
				case DeploymentPlatform.Amazon:
					return config.amazonKey;
				case DeploymentPlatform.Samsung:
					return config.samsungKey;
				case DeploymentPlatform.Office:
					return config.officeKey;
				// Any platform not matched above uses googleKey.
				default:
					return config.googleKey;
			}
		}

		public static void LogEvent(string eventName)
		{
			FlurryAgent.LogEvent(eventName, null, false);
		}

		public static void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			FlurryAgent.LogEvent(eventName, parameters, false);
		}

		public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
		{
			FlurryAgent.LogEvent(eventName, parameters, true);
		}

		public static void StopTimedEvent(string eventName)
		{
			FlurryAgent.EndTimedEvent(eventName);
		}
	}
}
