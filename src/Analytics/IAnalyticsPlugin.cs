using System.Collections.Generic;

namespace peldador.Analytics
{
	/// <summary>
	/// Contract for analytics back ends. Event names are passed through without change, so every
	/// plugin receives the same names.
	/// </summary>
	public interface IAnalyticsPlugin
	{
		/// <summary>
		/// Dispatches a simple event with only the <paramref name="eventName"/> declared.
		/// </summary>
		/// <param name="eventName">The declared name of the event</param>
		void LogEvent(string eventName);
    
		/// <summary>
		/// Dispatches a customized event, with additional parameters declared as 
		/// <paramref name="parameters"/>.
		/// </summary>
		/// <param name="eventName">The declared name of the event</param>
		/// <param name="parameters">Dictionary with a list of custom parameters
		/// that complements the event. IMPORTANT: Some analytic services may be restricted in the 
		/// amount of custom parameters per event (ex. Google Analytics is currently restricted in up to 20)
		/// to use this method with caution</param>
		void LogEventWithParameters(string eventName, Dictionary<string, string> parameters);
	}
}
