// Stand-in for the Flurry analytics SDK for Unity: the service behind peldador.Flurry.FlurryPlugin.
// It sends nothing; it records every event handed to it.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalytics
{
	/// <summary>
	/// Every event logged, in order: its name and its parameters (empty for a plain event).
	/// </summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> LoggedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

	private static bool sEnableLogging;

	public static void StartSession(string apiKey, bool enableLogging)
	{
		sEnableLogging = enableLogging;
	}

	public static void LogEvent(string eventName)
	{
		LogEventWithParameters(eventName, new Dictionary<string, string>());
	}

	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		LoggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
		if (sEnableLogging)
		{
			Debug.Log("Flurry: " + eventName);
		}
	}
}
