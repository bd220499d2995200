/*
 * Fixed-name analytics event whose single Level parameter is the given level written by
 * ToUnderscoreString. The level is stored at construction and converted only when the property is
 * read.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class ActivatedCompleteTrajectoryTutorial : BaseParametrizedEvent
	{
		private LevelIdentification _mLevel;

		public ActivatedCompleteTrajectoryTutorial(LevelIdentification level)
		{
			_mLevel = level;
		}

		public override string EventName
		{
			get
			{
				return "ActivatedCompleteTrajectoryTutorial";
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
