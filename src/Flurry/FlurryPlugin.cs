using System.Collections.Generic;
using peldador.Analytics;

namespace peldador.Flurry
{
	/// <summary>
	/// Hands the events to the Flurry service, whose session is started with the API key when the
	/// plugin is created.
	/// </summary>
	public class FlurryPlugin : IAnalyticsPlugin
	{
		/// <param name="apiKey">The application's Flurry API key.</param>
		/// <param name="enableLogging">Whether the service writes its own debug log.</param>
		public FlurryPlugin(string apiKey, bool enableLogging)
		{
			FlurryAnalytics.StartSession(apiKey, enableLogging);
		}

		public void LogEvent(string eventName)
		{
			FlurryAnalytics.LogEvent(eventName);
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			FlurryAnalytics.LogEventWithParameters(eventName, parameters);
		}
	}
}
