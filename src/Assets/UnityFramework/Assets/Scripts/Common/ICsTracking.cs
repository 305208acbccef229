/// <summary>
/// Analytics event logging, plain or timed, with optional string-to-string parameters; timed events
/// are stopped by name.
/// </summary>
public interface ICsTracking
{
	void LogEvent(string e);
	void StartTimedEvent(string e);
	void StopTimedEvent(string e);
	
	void LogEvent(string e, System.Collections.Generic.Dictionary<string, string> pars);
	void StartTimedEvent(string e, System.Collections.Generic.Dictionary<string, string> pars);
}
