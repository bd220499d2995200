/*
 * Builds the event name by putting the map element's ToString into the format string, so each
 * element yields its own event, and sends the hours since it was ready as a text parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Map;

namespace peldador.MedievalToyWars.Analytics
{
	public class CollectedDiamondsOnMine : BaseParametrizedEvent
	{
		private const string EVENT_NAME_FORMAT = "CollectedDiamonds_Mine{0}";
		private MapElementIdentification mMapElementIdentification;
		private int _mHoursSinceItHasBeenReady;

		public CollectedDiamondsOnMine (MapElementIdentification mapElementIdentification, int hoursSinceItHasBeenReady)
		{
			this.mMapElementIdentification = mapElementIdentification;
			this._mHoursSinceItHasBeenReady = hoursSinceItHasBeenReady;
		}

		public override string EventName 
		{
			get 
			{
				return string.Format(EVENT_NAME_FORMAT, mMapElementIdentification.ToString());
			}
		}

		/// <summary>
		/// Sent as a string like every parameter here; for example, 5 becomes "5".
		/// </summary>
		[EventParameter]
		public string HoursSinceItHasBeenReady
		{
			get
			{
				return _mHoursSinceItHasBeenReady.ToString();
			}
		}
	}
}
