/*
 * Runs the lifecycle of a level scene and settles its outcome. Awake resolves the current level's
 * identification and its data. Start marks the controller Running and runs the level's start
 * actions. A subclass calls Endgame when play finishes, which pays star rewards, runs completion
 * actions, picks the next level and raises OnWinGame before OnEndGame. OnDestroy gives the same
 * start actions their OnLevelEnded call. State goes from Loaded in Awake to Running in Start to
 * Ended in Endgame.
 */
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Serializables.Actions;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
	public abstract class BaseLevelController : MonoBehaviour
	{
		private LevelIdentification _mLevelIdentification;

		private Level _mLevelData;

		private bool _mIsLastFromGroup;

		/// <summary>
		/// Set only by subclasses, through the protected setter of CurrentNumberOfStars.
		/// </summary>
		private NumberOfStars _mCurrentNumberOfStars;

		private LevelControllerState _mState;

		
        protected BaseLevelController()
		{
		}

		/// <summary>
		/// nextLevelToGo is null when no reachable next level was found, and is always null when a
		/// level that was never accomplished is lost.
		/// </summary>
		public delegate void BaseLevelControllerEndgameHandler(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo);

		public delegate void BaseLevelControllerGameWinHandler(LevelFinishResult levelFinishResult, NumberOfStars numberOfStars);

		public event BaseLevelController.BaseLevelControllerEndgameHandler OnEndGame;

		public event BaseLevelController.BaseLevelControllerGameWinHandler OnWinGame;

		public LevelIdentification LevelIdentification
		{
			get
			{
				return this._mLevelIdentification;
			}
		}

		public Level LevelData
		{
			get
			{
				return this._mLevelData;
			}
		}

		public NumberOfStars CurrentNumberOfStars
		{
			get
			{
				return this._mCurrentNumberOfStars;
			}
			protected set
			{
				this._mCurrentNumberOfStars =  value;
			}
		}

		public LevelControllerState State
		{
			get
			{
				return this._mState;
			}
		}

		protected virtual void Awake()
		{
			this._mState = LevelControllerState.Loaded;
			// The identification must be resolved first because the level data lookup uses it.
			this._mLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();
			this._mLevelData = LevelsDatabase.GetLevel(this._mLevelIdentification);
		}

		protected virtual void Start()
		{
			this._mState = LevelControllerState.Running;

            // Save se foca na fase atual
            SaveManager.SetFlagToFocus(LevelIdentification);

			// Actions run in array order, and OnDestroy walks the same array to call OnLevelEnded.
			ILevelStartedAction[] onLevelStartedActions = this.LevelData.OnLevelStartedActions;
			if (onLevelStartedActions != null)
			{
				for (int i = 0; i < onLevelStartedActions.Length; i++)
				{
					ILevelStartedAction levelStartedAction = onLevelStartedActions[i];
					levelStartedAction.Run(this);
				}
			}
		}

		/// <summary>
		/// When won is true, numberOfStars must have a value, because it is cast to int and read
		/// with .Value. A loss still runs the completion actions and the next-level search if the
		/// save already marks the level Accomplished.
		/// </summary>
		protected void Endgame(bool won, NumberOfStars? numberOfStars)
		{
			this._mState = LevelControllerState.Ended;
			LevelIdentification levelIdentification = null;
			bool needsToExit = false;
			LevelStateContainer levelState = SaveManager.GetLevelState(this.LevelIdentification);
			if (won || levelState.LevelState == LevelStates.Accomplished)
			{
				if (won)
				{
					// Pays only the stars gained over the saved best. A saved 1 and a win with 3
					// pays 2, a first win with 2 pays 2, and nothing is paid when the new count is
					// not higher.
					if (levelState.NumberOfStars == null || levelState.NumberOfStars < numberOfStars)
					{
						string currencyFromChapter = ChapterCurrencyManager.Instance.ChapterCurrencyTranslator.GetCurrencyFromChapter(this.LevelIdentification);
						int starsToPay = (int)numberOfStars;
						if (levelState.NumberOfStars != null)
						{
							starsToPay -= (int)levelState.NumberOfStars.Value;
						}
						CurrencyManager.Instance.AddValue(currencyFromChapter, starsToPay);
						this.UnlockShopItems(currencyFromChapter);
					}
				}
				ILevelCompletedAction[] onLevelCompletedActions = this.LevelData.OnLevelCompletedActions;
				if (onLevelCompletedActions != null)
				{
					// Every action runs. An exit action can set needsToExit, and only the first
					// go-to action that can advance sets the next level; later go-to actions are
					// ignored.
					foreach (ILevelCompletedAction levelCompletedAction in onLevelCompletedActions)
					{
						levelCompletedAction.Run(this.LevelIdentification);
						if (levelCompletedAction is BaseExitToMapAction)
						{
							BaseExitToMapAction baseExitToMapAction = (BaseExitToMapAction)levelCompletedAction;
							if (baseExitToMapAction.NeedsToExit)
							{
								needsToExit = true;
							}
						}
						else if (levelIdentification == null && levelCompletedAction is BaseGoToLevelAction)
						{
							BaseGoToLevelAction baseGoToLevelAction = (BaseGoToLevelAction)levelCompletedAction;
							if (baseGoToLevelAction.CanAdvance())
							{
								levelIdentification = baseGoToLevelAction.NextLevel;
							}
						}
					}
				}
				// Falls back to the chapter order when no action supplied a next level.
				if (levelIdentification == null)
				{
					levelIdentification = this.FindAutomaticallyNextLevel();
				}
				if (won)
				{
					if (needsToExit)
					{
						UnlockAdvisor.IsPending = true;
					}
					LevelFinishResult levelFinishResult = MapUnlocker.FinishLevel(this.LevelIdentification, numberOfStars.Value);
					if (this.OnWinGame != null)
					{
						this.OnWinGame(levelFinishResult, numberOfStars.Value);
					}
				}
			}
			if (this.OnEndGame != null)
			{
				this.OnEndGame(won, numberOfStars, levelIdentification);
			}
		}

		/// <summary>
		/// Buys every shop package that has a local price in the given currency and that
		/// ShoppingManager reports as buyable, right after the stars were added to that currency.
		/// </summary>
		private void UnlockShopItems(string currencyAlias)
		{
			foreach (string current in ShoppingManager.GetShopPackages())
			{
				Price[] localPrices = ShoppingManager.GetLocalPrices(current);
				if (localPrices != null && localPrices.Count((Price price) => price.CurrencyAlias.Equals(currencyAlias)) > 0 && ShoppingManager.CanBuy(current, currencyAlias))
				{
					ShoppingManager.Buy(current, currencyAlias, false);
				}
			}
		}

		/// <summary>
		/// Returns the chapter's next level only if it is reachable. In the same group it is
		/// reachable when MapUnlocker.TryUnlockLevel succeeds. In another group its saved state
		/// must be Blocked or later in the LevelStates order. Returns null when the chapter has no
		/// next level or it is unreachable.
		/// </summary>
		private LevelIdentification FindAutomaticallyNextLevel()
		{
			LevelIdentification levelIdentification = ChaptersDatabase.GetChapter(this.LevelIdentification).TryGetNextLevel(this.LevelIdentification);
			if (levelIdentification != null)
			{
				bool isReachable = false;
				if (levelIdentification.GroupId.Equals(this.LevelIdentification.GroupId))
				{
					isReachable = MapUnlocker.TryUnlockLevel(levelIdentification);
				}
				else
				{
					LevelStateContainer levelState = SaveManager.GetLevelState(levelIdentification);
					if (levelState.LevelState >= LevelStates.Blocked)
					{
						isReachable = true;
					}
				}
				if (isReachable)
				{
					return levelIdentification;
				}
			}
			return null;
		}

		protected virtual void OnDestroy()
		{
			ILevelStartedAction[] onLevelStartedActions = this.LevelData.OnLevelStartedActions;
			if (onLevelStartedActions != null)
			{
				for (int i = 0; i < onLevelStartedActions.Length; i++)
				{
					ILevelStartedAction levelStartedAction = onLevelStartedActions[i];
					levelStartedAction.OnLevelEnded(this);
				}
			}
		}
	}
}
