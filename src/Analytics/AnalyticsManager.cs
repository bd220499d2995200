namespace peldador.Analytics
{
	/// <summary>
	/// Hands every logged event to each registered plugin, in the order they were registered.
	/// Until Initialize is called there is no plugin and events go nowhere.
	/// </summary>
	public static class AnalyticsManager
	{
		private static IAnalyticsPlugin[] sPlugins = new IAnalyticsPlugin[0];

		public static void Initialize(IAnalyticsPlugin[] plugins)
		{
			sPlugins = plugins;
		}

		public static void LogEvent(BaseAnalyticsEvent analyticsEvent)
		{
			string eventName = analyticsEvent.EventName;
			foreach (IAnalyticsPlugin plugin in sPlugins)
			{
				plugin.LogEvent(eventName);
			}
		}

		/// <summary>
		/// The parameters are read once, so every plugin receives the same values.
		/// </summary>
		public static void LogEventWithParameters(BaseParametrizedEvent analyticsEvent)
		{
			string eventName = analyticsEvent.EventName;
			var parameters = analyticsEvent.GetParameters();
			foreach (IAnalyticsPlugin plugin in sPlugins)
			{
				plugin.LogEventWithParameters(eventName, parameters);
			}
		}
	}
}
