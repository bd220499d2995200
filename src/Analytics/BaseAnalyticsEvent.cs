namespace peldador.Analytics
{
	/// <summary>
	/// An event with only a name, handed to every analytics plugin by AnalyticsManager.
	/// </summary>
	public abstract class BaseAnalyticsEvent
	{
		/// <summary>
		/// The declared name of the event, passed to the plugins without change.
		/// </summary>
		public abstract string EventName { get; }
	}
}
