/*
 * Describes a fixed-name analytics event that records whether the player went to the store after
 * unlocking a hat or cannon and, optionally, whether it was equipped.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics;
namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnlockedHatOrCannon : BaseParametrizedEvent
	{
		#region Initialization
		private bool _mWentToTheStore;
		private bool? _mEquippedTheHatOrCannon;
		public UnlockedHatOrCannon(bool wentToTheStore, bool? equippedTheHatOrCannon)
		{
			_mWentToTheStore = wentToTheStore;
			_mEquippedTheHatOrCannon = equippedTheHatOrCannon;
		}
		#endregion

		#region Properties
		public override string EventName
		{
			get
			{
				return "UnlockedHatOrCannon";
			}
		}
		
		[EventParameter]
		public string WentToTheStore
		{
			get
			{
				return _mWentToTheStore.ToString();
			}
		}
		
		[EventParameter]
		public string EquippedTheHatOrCannon
		{
			get
			{
				// With no equip outcome given, this returns null rather than a "True" or "False"
				// string.
				if (_mEquippedTheHatOrCannon.HasValue)
				{
					return _mEquippedTheHatOrCannon.Value.ToString();
				}
				
				return null;
			}
		}
		#endregion
	}
}
