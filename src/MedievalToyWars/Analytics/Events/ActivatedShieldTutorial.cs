/*
 * Same shape as the other tutorial event: a constant event name and one Level parameter, produced
 * from the stored level's ToUnderscoreString when the property is read.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class ActivatedShieldTutorial : BaseParametrizedEvent
	{
		private LevelIdentification _mLevel;

		public ActivatedShieldTutorial(LevelIdentification level)
		{
			_mLevel = level;
		}

		public override string EventName
		{
			get
			{
				return "ActivatedShieldTutorial";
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
	}
}
