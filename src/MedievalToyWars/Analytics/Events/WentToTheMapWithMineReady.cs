/*
 * Describes a fixed-name analytics event for opening the map with the mine ready, carrying whether
 * its diamonds were collected as "True" or "False".
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class WentToTheMapWithMineReady : BaseParametrizedEvent
	{
		#region Initialization
		private bool _mCollectedItsDiamonds;
		public WentToTheMapWithMineReady(bool collectedItsDiamonds)
		{
			_mCollectedItsDiamonds = collectedItsDiamonds;
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				return "WentToTheMapWithMineReady";
			}
		}
		
		[EventParameter]
		public string CollectedItsDiamonds
		{
			get
			{
				return _mCollectedItsDiamonds.ToString();
			}
		}
		#endregion
	}
}
