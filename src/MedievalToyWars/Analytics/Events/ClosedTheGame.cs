/*
 * Analytics event describing the state when the game was closed: distinct levels played, scene
 * name, top layer, scene load count and whether a gnome was seen. Values are stored raw and turned
 * into strings by the parameter getters, which substitute fallbacks or null. CreateFromLevelEnded
 * fills the top-layer slot with the level-ended view's type name plus Won or Lose.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
	public class ClosedTheGame : BaseParametrizedEvent
	{
		private const string NO_TOP_LAYER_VALUE = "NoTopLayer";
		private const string WON_VALUE = "Won";
		private const string LOSE_VALUE = "Lose";

		private int _mNumberOfDistinctLevelsPlayed;
		private string _mSceneWhenTheGameWasClosed;
		private string _mTopLayerWhenTheGameWasClosed;
		private int _mCurrentSceneCount;
		private bool? _mSawAGnome;

		public ClosedTheGame(int numberOfDistinctLevelsPlayed, string sceneWhenTheGameWasClosed, string topLayerWhenTheGameWasClosed, int currentSceneCount, bool? sawAGnome)
		{
			_mNumberOfDistinctLevelsPlayed = numberOfDistinctLevelsPlayed;
			_mSceneWhenTheGameWasClosed = sceneWhenTheGameWasClosed;
			_mTopLayerWhenTheGameWasClosed = topLayerWhenTheGameWasClosed;
			_mCurrentSceneCount = currentSceneCount;
			_mSawAGnome = sawAGnome;
		}

		public static ClosedTheGame CreateFromLevelEnded(int numberOfDistinctLevelsPlayed, string sceneWhenTheGameWasClosed, bool won, int currentSceneCount, bool? sawAGnome)
		{
			// For example, a lost level yields LevelEndedView_Lose.
			return new ClosedTheGame(numberOfDistinctLevelsPlayed, sceneWhenTheGameWasClosed, typeof(LevelEndedView).Name + "_" + (won?WON_VALUE:LOSE_VALUE), currentSceneCount, sawAGnome);
		}

		public override string EventName
		{
			get
			{
				return "ClosedTheGame";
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
				// A null or empty layer name is sent as NoTopLayer, which is what the game-closed
				// report passes when no layer was on top.
				string returnValue = ClosedTheGame.NO_TOP_LAYER_VALUE;
				if (!string.IsNullOrEmpty (_mTopLayerWhenTheGameWasClosed))
					returnValue = _mTopLayerWhenTheGameWasClosed;
				return returnValue;
			}
		}

		[EventParameter]
		public string CurrentSceneCount
		{
			get 
			{ 
				// The load count is sent only for gameplay scenes; for any other scene the
				// parameter is null.
				if (LevelNameProcessor.IsGameplayLevel (_mSceneWhenTheGameWasClosed)) 
					return _mCurrentSceneCount.ToString ();
				return null;
			}
		}

		[EventParameter]
		public string SawAGnome
		{
			get 
			{ 
				// Null means unknown; otherwise the value is the bool's ToString, True or False.
				if (_mSawAGnome.HasValue)
					return _mSawAGnome.Value.ToString ();
				return null;
			}
		}
	}
}
