/*
 * Analytics event for the end of the first session, carrying distinct levels played, the
 * HigherLevelPlayed level, the scene at close and the top layer at close. It mirrors ClosedTheGame
 * but adds the level and drops the scene count and gnome values. Values are kept raw, and the
 * parameter getters convert them and swap in fallback strings for missing data.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class FinishedFirstSession : BaseParametrizedEvent
	{
		private const string NO_LEVEL_PLAYED_VALUE = "NoLevelPlayed";
		private const string NO_TOP_LAYER_VALUE = "NoTopLayer";
		private const string WON_VALUE = "Won";
		private const string LOSE_VALUE = "Lose";

		private int _mNumberOfDistinctLevelsPlayed;
		private LevelIdentification _mHigherLevelPlayed;
		private string _mSceneWhenTheGameWasClosed;
		private string _mTopLayerWhenTheGameWasClosed;

		public FinishedFirstSession(int numberOfDistinctLevelsPlayed, LevelIdentification higherLevelPlayed, string sceneWhenTheGameWasClosed, string topLayerWhenTheGameWasClosed)
		{
			_mNumberOfDistinctLevelsPlayed = numberOfDistinctLevelsPlayed;
			_mHigherLevelPlayed = higherLevelPlayed;
			_mSceneWhenTheGameWasClosed = sceneWhenTheGameWasClosed;
			_mTopLayerWhenTheGameWasClosed = topLayerWhenTheGameWasClosed;

		}

		/// <summary>
		/// The top layer becomes LevelEndedView_Won or LevelEndedView_Lose, depending on the won
		/// flag.
		/// </summary>
		public static FinishedFirstSession CreateFromLevelEnded(int numberOfDistinctLevelsPlayed, LevelIdentification higherLevelPlayed, string sceneWhenTheGameWasClosed, bool won)
		{
			return new FinishedFirstSession(numberOfDistinctLevelsPlayed, higherLevelPlayed, sceneWhenTheGameWasClosed, typeof(LevelEndedView).Name + "_" + (won?WON_VALUE:LOSE_VALUE));
		}

		public override string EventName
		{
			get
			{
				return "FinishedFirstSession";
			}
		}

		[EventParameter]
		public string NumberOfDistinctLevelsPlayed
		{
			get 
			{ 
				return _mNumberOfDistinctLevelsPlayed.ToString();
			}
		}

		[EventParameter]
		public string HigherLevelPlayed
		{
			get 
			{ 
				// A null level is sent as NoLevelPlayed instead of an empty value.
				string returnValue = FinishedFirstSession.NO_LEVEL_PLAYED_VALUE;
				if (_mHigherLevelPlayed != null)
						returnValue = _mHigherLevelPlayed.ToUnderscoreString();
				return returnValue;
			}
		}

		[EventParameter]
		public string SceneWhenTheGameWasClosed
		{
			get 
			{ 
				return _mSceneWhenTheGameWasClosed;
			}
		}

		[EventParameter]
		public string TopLayerWhenTheGameWasClosed
		{
			get 
			{
				// A null or empty name, which the game-closed report passes when no layer was on
				// top, is reported as NoTopLayer.
				string returnValue = FinishedFirstSession.NO_TOP_LAYER_VALUE;
				if (!string.IsNullOrEmpty (_mTopLayerWhenTheGameWasClosed))
					returnValue = _mTopLayerWhenTheGameWasClosed;
				return returnValue;
			}
		}
	}
}
