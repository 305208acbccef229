using System.Collections.Generic;

namespace LorleMex
{
	/// <summary>
	/// Hands CsTracking to the parts of the framework that only know ICsTracking (the in-app purchases).
	/// </summary>
	public class CsTrackingProxy : ICsTracking
	{
		public void LogEvent(string e)
		{
			CsTracking.LogEvent(e);
		}

		public void LogEvent(string e, Dictionary<string, string> pars)
		{
			CsTracking.LogEvent(e, pars);
		}

		public void StartTimedEvent(string e)
		{
			CsTracking.StartTimedEvent(e, null);
		}

		public void StartTimedEvent(string e, Dictionary<string, string> pars)
		{
			CsTracking.StartTimedEvent(e, pars);
		}

		public void StopTimedEvent(string e)
		{
			CsTracking.StopTimedEvent(e);
		}
	}
}
