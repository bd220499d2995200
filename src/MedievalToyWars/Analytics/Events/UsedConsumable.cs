/*
 * Describes an analytics event for a consumable used in a level. The consumable's enum name is
 * appended to the event name, and the level and outcome of play are sent as parameters.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;
namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UsedConsumable : BaseParametrizedEvent
	{
		#region Constants
		private const string EVENT_NAME_FORMAT = "UsedConsumable_{0}";
		#endregion
		
		#region Initialization
		private Consumables mConsumable;
		private LevelIdentification _mLevel;
		private OutcomeValues _mOutcome;

		public UsedConsumable(Consumables consumable, LevelIdentification levelIdentification, OutcomeValues outcome)
		{
			mConsumable = consumable;
			_mLevel = levelIdentification;
			_mOutcome = outcome;
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				// The enum is formatted by name, e.g. Shield gives "UsedConsumable_Shield".
				return string.Format(EVENT_NAME_FORMAT, mConsumable);
			}
		}
		
		[EventParameter]
		public string Level
		{
			get
			{
				return _mLevel.ToUnderscoreString();
			}
		}

		[EventParameter]
		public string Outcome
		{
			get
			{
				return _mOutcome.ToString();
			}
		}
		#endregion
		
		#region Enumerations
		/// <summary>
		/// Sent through ToString, so renaming a member changes the reported value.
		/// </summary>
		public enum OutcomeValues
		{
			GameWin1Star,
			GameWin2Stars,
			GameWin3Stars,
			GameLose,
			GameRetry
		}
		#endregion
	}
}
