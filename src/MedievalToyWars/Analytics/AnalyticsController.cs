using System;
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Analytics
{
	/// <summary>
	/// Static bridge between gameplay and AnalyticsManager. It holds the level currently being
	/// watched.
	/// </summary>
	public static class AnalyticsController
	{
		private static BaseLevelController sCurrentLevelController;
		private static LevelIdentification sCurrentLevelIdentification;

		//will keep in mind an event needs to be logged only the first time the level is beaten.
		public static void ListenToLevelController (BaseLevelController levelController, LevelIdentification levelIdentification) 
		{
			// Only one level is tracked at a time; a second call replaces the stored controller
			// and id, while the earlier subscription stays.
			sCurrentLevelController = levelController;
			sCurrentLevelIdentification = levelIdentification;

			sCurrentLevelController.OnWinGame += OnWinGame;

			// Each call counts as one try. For example, a stored count of 2 becomes 3 while the
			// level is still unbeaten.
			if (SaveManagerAdditions.NeedsToCountTriesToBeatLevel(sCurrentLevelIdentification))
			{
				int numberOfTriesNeeded = SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevel(sCurrentLevelIdentification);
				SaveManagerAdditions.SetNumberOfTriesNeededToBeatLevel(sCurrentLevelIdentification, ++numberOfTriesNeeded);
			}
			
			// Three-star tries are counted on their own, since that flag is cleared only by a
			// three-star result.
			if (SaveManagerAdditions.NeedsToCountTriesToBeatLevelWith3Stars(sCurrentLevelIdentification))
			{
				int numberOfTriesNeeded = SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevelWith3Stars(sCurrentLevelIdentification);
				SaveManagerAdditions.SetNumberOfTriesNeededToBeatLevelWith3Stars(sCurrentLevelIdentification, ++numberOfTriesNeeded);
			}
		}

		/// <summary>
		/// Unsubscribes from the level controller events. This is needed because this class
		/// is static, and the events will be get called on different level controller instances
		/// on the same level.
		/// </summary>
		/// <param name="levelController">Level controller.</param>
		public static void UnlistenToLevelController (BaseLevelController levelController)
		{
			// Must be called with the same controller that was passed in; otherwise OnWinGame
			// stays subscribed and can fire with null ids.
			levelController.OnWinGame -= OnWinGame;
			sCurrentLevelController = null;
			sCurrentLevelIdentification = null;
		}

		public static void LogEvent (BaseAnalyticsEvent analyticsEvent)
		{
			AnalyticsManager.LogEvent (analyticsEvent);
		}

		public static void LogEventWithParameters (BaseParametrizedEvent analyticsEvent)
		{
			AnalyticsManager.LogEventWithParameters (analyticsEvent);
		}

		public static void ReportGameClosedEvents ()
		{
			LevelIdentification higherLevelPlayed = LoadingManagerAdditions.HigherLevelPlayed;
			string sceneWhenTheGameWasClosed = Application.loadedLevelName;
			
			bool topLayerWasLevelEnded = false;
			// Null unless the top layer is LevelEndedView. .Value below is read only when
			// topLayerWasLevelEnded is true.
			bool? wonTheLevelWhenTheGameWasClosed = null;
			string topLayerOnDifferentCaseWhenTheGameWasClosed = null;

			//it'll only be reported if the scene is a gameplay scene.
			int currentSceneCount = LoadingManagerAdditions.CurrentSceneConsecutiveLoadingCount;
			
			if (LayerManager.Instance.GetCurrentTopLayer () != null)
			{
				// Assumes the top layer has an IInputReceivable component; if not, the GetType
				// call throws.
				IInputReceivable topLayerIIR = LayerManager.Instance.GetCurrentTopLayer().GetComponent<IInputReceivable>();
				if (topLayerIIR as LevelEndedView != null) {
					topLayerWasLevelEnded = true;
					wonTheLevelWhenTheGameWasClosed = ((LevelEndedView)topLayerIIR).HasWon;
				} else {
					topLayerOnDifferentCaseWhenTheGameWasClosed = topLayerIIR.GetType().Name;
				}
			}

			//returns whether or not the player has saw a gnome before closing the game.
			//we can only know this if the game has been closed while ther player is not in a play through.
			//in this case we know if he has saw a gnome before in the play through, or if he has ever saw a gnome at all (when in cooldown)
			bool? sawAGnome = null;
			// If a gnome spawned in this play-through, the answer is true. Otherwise it is false
			// only outside cooldown, and in cooldown it stays null (unknown).
			bool spawnedGnomeInThisPlayThrough = GnomeAppearanceManager.SpawnedGnomeInThisPlayThrough ();
			if (spawnedGnomeInThisPlayThrough)
				sawAGnome = true;
			else
			if (!GnomeAppearanceManager.IsInCooldown())
				sawAGnome = false;

			ClosedTheGame closedTheGameEvent = null;
			if (topLayerWasLevelEnded)
				closedTheGameEvent = ClosedTheGame.CreateFromLevelEnded(LoadingManagerAdditions.NumberOfLevelsPlayed, sceneWhenTheGameWasClosed, wonTheLevelWhenTheGameWasClosed.Value, currentSceneCount, sawAGnome);
			else
				closedTheGameEvent = new ClosedTheGame(LoadingManagerAdditions.NumberOfLevelsPlayed, sceneWhenTheGameWasClosed, topLayerOnDifferentCaseWhenTheGameWasClosed, currentSceneCount, sawAGnome);
			
			LogEventWithParameters(closedTheGameEvent);

			/** 
			 *  here, we'll report the first session event, that is basically the same and has the same parameters of ClosedTheGame.
			 *  The difference is that it'll only be reported once per first-time.
			 *  This only will be called if we still need to report this value to a server.
			 *	When this event is reported, we won't need it anymore, so we have to turn the bool to false.
			**/
			if (SaveManagerAdditions.HasBroadcastedFirstSessionEvent ()) 
			{
				// The flag is cleared before the event is logged, so this branch runs at most once
				// per flag set.
				SaveManagerAdditions.SetHasBroadcastedFirstSessionEvent (false);
				
				FinishedFirstSession finishedFirstSessionEvent = null;
				if (topLayerWasLevelEnded)
					finishedFirstSessionEvent = FinishedFirstSession.CreateFromLevelEnded (LoadingManagerAdditions.NumberOfLevelsPlayed, higherLevelPlayed, sceneWhenTheGameWasClosed, wonTheLevelWhenTheGameWasClosed.Value);
				else
					finishedFirstSessionEvent = new FinishedFirstSession (LoadingManagerAdditions.NumberOfLevelsPlayed, higherLevelPlayed, sceneWhenTheGameWasClosed, topLayerOnDifferentCaseWhenTheGameWasClosed);

				LogEventWithParameters(finishedFirstSessionEvent);
			}
		}

		#region event handlers

		private static void OnWinGame (LevelFinishResult levelFinishResult, NumberOfStars numberOfStars)
		{
			// The first-win tries event is logged on the first win only; the flag is cleared here.
			if (levelFinishResult == LevelFinishResult.Won)
			{
				if (SaveManagerAdditions.NeedsToCountTriesToBeatLevel (sCurrentLevelIdentification))
				{
					SaveManagerAdditions.SetNeedsToCountTriesToBeatLevel (sCurrentLevelIdentification, false);
					LogEventWithParameters (new NumberOfTriesNeededToBeatLevelForTheFirstTime (sCurrentLevelIdentification));
				}
				
				//reports an event that gets called when the player wins a level for the first time
				if (FinishedLevel.NeedsToBroadcast (sCurrentLevelIdentification))
					LogEventWithParameters (new FinishedLevel (sCurrentLevelIdentification,
					                                           Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Diamonds.ToString ())),
					                                           ValuesAccountant.GetTotalDiamondsEverCollected (),
					                                           Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Stars.ToString ())),
					                                           Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Amethysts.ToString ())),
					                                           ValuesAccountant.GetTotalMinesEverTouched (),
					                                           ValuesAccountant.GetTotalGnomesEverKilled (),
					                                           ValuesAccountant.GetTotalVideosEverWatched (),
					                                           ValuesAccountant.GetTotalDiamondsEverSpent (),
					                                           ValuesAccountant.GetTotalDiamondsEverSpentWithConsumables (),
					                                           (ValuesAccountant.GetTotalDiamondsEverSpentWithHats () + 
					                                           ValuesAccountant.GetTotalDiamondsEverSpentWithCannons ()) /* gems spent with characters (hats and cannons) */
					                                           ));
			}
			
			// Checked apart from the win result, so three stars are honoured whatever
			// levelFinishResult is.
			if (numberOfStars == NumberOfStars.Three)
			{
				if (SaveManagerAdditions.NeedsToCountTriesToBeatLevelWith3Stars(sCurrentLevelIdentification))
				{
					SaveManagerAdditions.SetNeedsToCountTriesToBeatLevelWith3Stars (sCurrentLevelIdentification, false);
					LogEventWithParameters (new NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime (sCurrentLevelIdentification));
				}
			}
		}

		#endregion event handlers

		#region first timed events

		public static void TryReportOpenedGameAfterDaysEvent ()
		{
			long firstTimeValue = SaveManagerAdditions.GetFirstTimeOpenedGame ();
			//only report this event if it has already been saved (otherwise, the player is opening the game for the first time)
			if (firstTimeValue > 0)
			{
				// Saved values are DateTime ticks compared against local DateTime.Now, so they
				// must have been stored the same way.
				DateTime dateTime = new DateTime(firstTimeValue);
				DateTime timeNow = DateTime.Now;
				TimeSpan timeDifference = timeNow.Subtract(dateTime);
				double timeDifferenceInDays = timeDifference.TotalDays;

				// Rounded down: 2.9 days counts as day 2.
				int amountOfDaysRoundedDown = (int)Math.Floor(timeDifferenceInDays);
				if (OpenedTheGameAfterDays.NeedsToReport(amountOfDaysRoundedDown))
				{
					long previousTimeOpened = SaveManagerAdditions.GetLastTimeBroadcastedOpenedTheGameAfterDays();
					DateTime previousDateTime = new DateTime(previousTimeOpened);
					TimeSpan previousTimeDifference = timeNow.Subtract(previousDateTime);
					//we only want to broadcast this event every day. means: it can only be broadcasted if the difference
					//between the older one and this one is of at least more than 1 day.
					if (previousTimeOpened == 0 || previousTimeDifference.TotalDays >= 1)
					{
						// The timestamp is saved before logging, so a failure while logging still
						// blocks a repeat the same day.
						SaveManagerAdditions.SetLastTimeBroadcastedOpenedTheGameAfterDays(timeNow.Ticks);
						//event has to be reported
						LogEventWithParameters(new OpenedTheGameAfterDays(amountOfDaysRoundedDown,
				                                                      Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Diamonds.ToString ())),
				                                                      ValuesAccountant.GetTotalDiamondsEverCollected (),
				                                                      Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Stars.ToString ())),
				                                                      Mathf.RoundToInt (CurrencyManager.Instance.GetValue (TypeOfCurrencies.Amethysts.ToString ())),
				                                                      ValuesAccountant.GetTotalMinesEverTouched (),
				                                                      ValuesAccountant.GetTotalGnomesEverKilled (),
				                                                      ValuesAccountant.GetTotalVideosEverWatched (),
				                                                      ValuesAccountant.GetTotalDiamondsEverSpent (),
				                                                      ValuesAccountant.GetTotalDiamondsEverSpentWithConsumables (),
				                                                      (ValuesAccountant.GetTotalDiamondsEverSpentWithHats () +
				                                                      ValuesAccountant.GetTotalDiamondsEverSpentWithCannons ()) /* gems spent with characters (hats and cannons) */
				                                                      ));
					}
				}
			}
		}

		#endregion first timed events
	}
}
