// Stand-in for the Flurry analytics service (outside service): nothing leaves the machine; each event is kept
// in memory and printed as a `track:` line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAgent
{
	private static string apiKey;
	private static List<string> events = new List<string>();

	/// Every event logged since the start, as printed.
	public static IList<string> Events { get { return events; } }

	public static void StartSession(string key)
	{
		apiKey = key;
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		string text = eventName;
		if (parameters != null && parameters.Count > 0)
		{
			text += " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
		}
		if (timed)
		{
			text += " (timed)";
		}
		events.Add(text);
		Engine.Print("track", text);
	}

	public static void EndTimedEvent(string eventName)
	{
		events.Add(eventName + " (end)");
		Engine.Print("track", eventName + " (end)");
	}
}
