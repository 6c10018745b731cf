// Stands in for the Flurry analytics service: each session change and event is logged with its
// parameters; a timed event's duration is logged when it ends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SB_Flurry
{
	private static readonly Dictionary<string, float> _timedEvents = new Dictionary<string, float>();

	public static bool SessionActive { get; private set; }

	public static void StartSession()
	{
		if (SessionActive)
			return;
		SessionActive = true;
		Debug.Log("Flurry: session started");
	}

	public static void endSession()
	{
		if (!SessionActive)
			return;
		SessionActive = false;
		Debug.Log("Flurry: session ended");
	}

	public static void logEvent(string eventName, bool timed)
	{
		logEvent(eventName, null, timed);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		if (timed)
			_timedEvents[eventName] = Time.realtimeSinceStartup;
		Debug.Log("Flurry: logEvent " + eventName + " " + Format(parameters) + (timed ? " (timed)" : string.Empty));
	}

	/// <summary>Ends an event logged as timed; one that isn't open is ignored, as Flurry does.</summary>
	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		float start;
		if (!_timedEvents.TryGetValue(eventName, out start))
			return;
		_timedEvents.Remove(eventName);
		Debug.Log("Flurry: endTimedEvent " + eventName + " " + Format(parameters) + " after " + (Time.realtimeSinceStartup - start).ToString("0.00") + "s");
	}

	private static string Format(Dictionary<string, string> parameters)
	{
		return parameters == null ? "{}" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
	}
}
