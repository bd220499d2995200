/*
 * Persists per-player flags, counters, timestamps and cosmetic choices through PersistenceManager,
 * one storage key per value built from the constants below. Each public value has a getter and a
 * setter that read and write the same key: booleans are stored as the ints 1 and 0, long values as
 * decimal strings, and diamond totals as floats. Per-item values (store tabs, tutorials,
 * consumables, levels, map elements, hats, cannons) get their key by formatting the item into a
 * format string, so each item has its own entry. Hat and cannon choices are checked against
 * HatsDatabase and CannonsDatabase, with "NORMAL" as the fallback. The class holds no state of its
 * own, so every call goes to storage.
 */
using System;

using peldador.MedievalToyWars.Databases;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using static peldador.NewToyWars.PersistenceBridge;

namespace peldador.MedievalToyWars
{
	public static class SaveManagerAdditions
	{
		#region Attributes

		/// <summary>
		/// These texts are the keys already written to storage. Changing any of them leaves saved
		/// values under the old key, so existing players would read the defaults again. The formats
		/// take their single argument at {0}.
		/// </summary>
		private const string ALREADY_VIEWED_SECTION_IN_STORE_KEY_FORMAT = "AlreadyViewed{0}SectionInStore";
		private const string NEEDS_TO_PLAY_TUTORIAL_FORMAT_KEY = "NeedsToPlayTutorial_{0}";
		private const string IS_CONSUMABLE_AVAILABLE_KEY_FORMAT = "Is{0}Available";
		private const string OFFERED_REVIEW_IN_LEVEL_KEY_FORMAT = "OfferedReviewInLevel{0}";
		private const string NEVER_OFFER_REVIEW_KEY = "NeverOfferReview";
		private const string SHOWED_INTRODUCTION = "ShowedIntroduction";
		private const string CAN_SHOW_VIDEO_REWARD = "CanShowVideoReward";
		private const string ACTUAL_HAT_KEY = "ActualHat";
		private const string IS_HAT_AVAILABLE_KEY_FORMAT = "IsHatAvailable_{0}";
		private const string ACTUAL_CANNON_KEY = "ActualCannon";
		private const string IS_CANNON_AVAILABLE_KEY_FORMAT = "IsCannonAvailable_{0}";
		private const string NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY = "NeedsToInstructDiamondBox";
		private const string NEEDS_TO_INSTRUCT_MINE = "NeedsToInstructMine";
		private const string NEEDS_TO_INSTRUCT_FLAG = "NeedsToInstructFlag";
		private const string ALREADY_ASKED_PUSH_PERMISSIONS_FORMAT = "AlreadyAskedForPushPermissions_{0}";
		private const string GNOME_COOLDOWN_TIME_IN_SECONDS_KEY = "GnomeCooldownTime";
		private const string GNOME_LAST_TIME_SHOWN_KEY = "GnomeLastTimeShown";
		private const string ACTUAL_INDEX_OF_REVIEW_TEXT_KEY = "ActualIndexOfReviewText";
		private const string NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_KEY_FORMAT = "NeedsToCountTriesToBeatLevel{0}";
		private const string NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_KEY_FORMAT = "NumberOfTriesNeededToBeatLevel{0}";
		private const string NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT = "NeedsToCountTriesToBeatLevel{0}With3Stars";
		private const string NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT = "NumberOfTriesNeededToBeatLevel{0}With3Stars";
		private const string HAS_BROADCASTED_FIRST_SESSION_EVENT = "HasBroadcastedFirstSessionEvent";
		private const string TOTAL_DIAMONDS_EVER_COLLECTED = "TotalDiamondsEverCollected";
		private const string TOTAL_MINES_EVER_TOUCHED = "TotalMinesEverTouched";
		private const string TOTAL_GNOMES_EVER_KILLED = "TotalGnomesEverKilled";
		private const string TOTAL_VIDEOS_EVER_WATCHED = "TotalVideosEverWatched";
		private const string TOTAL_DIAMONDS_EVER_SPENT = "TotalDiamondsEverSpent";
		private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES = "TotalDiamondsEverSpentWithConsumables";
		private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS = "TotalDiamondsEverSpentWithHats";
		private const string TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS = "TotalDiamondsEverSpentWithCannons";
		private const string HAS_MADE_INAPP = "HasMadeInApp";
		private const string FIRST_TIME_OPENED_GAME = "FirstTimeOpenedGame";
		private const string LAST_TIME_BROADCASTED_OPENED_THE_GAME = "LastTimeBroadcastedOpenedTheGame";
		private const string HAS_NO_ADS = "HasNoAds";
		private const string ALREADY_SAW_VIDEO_REWARD = "AlreadySawVideoReward";
		private const string BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL = "BroadcastedFirstSessionClosedTheGameOrOpenedLevel";

		#endregion

		#region Private methods

		/// <summary>
		/// The enum member is formatted by name, so member X is stored under
		/// "NeedsToPlayTutorial_X" and each member gets its own flag.
		/// </summary>
		private static string GetNeedsToPlayTutorialKey(Tutorials tutorialIdentifier)
		{
			return string.Format(NEEDS_TO_PLAY_TUTORIAL_FORMAT_KEY, tutorialIdentifier);
		}
		
		private static string GetIsConsumableAvailableKey(Consumables consumable)
		{
			return string.Format(IS_CONSUMABLE_AVAILABLE_KEY_FORMAT, consumable);
		}
		
		/// <summary>
		/// The level object goes into the key through its ToString text, so the key is only as
		/// distinct as that text: two levels that format alike share one flag.
		/// </summary>
		private static string GetOfferedReviewInlevelKey(LevelIdentification levelIdentification)
		{
			return string.Format(OFFERED_REVIEW_IN_LEVEL_KEY_FORMAT, levelIdentification);
		}

		/// <summary>
		/// Aliases are inserted as raw text after the underscore, so any string, including one that
		/// is not in the database, gets its own key.
		/// </summary>
		private static string GetIsHatAvailableKey(string hatAlias)
		{
			return string.Format(IS_HAT_AVAILABLE_KEY_FORMAT, hatAlias);
		}

		private static string GetIsCannonAvailableKey(string cannonAlias)
		{
			return string.Format(IS_CANNON_AVAILABLE_KEY_FORMAT, cannonAlias);
		}

		private static string GetAlreadyViewedStoreSessionKey (StoreTabs storeTab)
		{
			return string.Format (ALREADY_VIEWED_SECTION_IN_STORE_KEY_FORMAT, storeTab);
		}

		/// <summary>
		/// The tries count and its counting flag use separate keys. The 3-star variants append
		/// "With3Stars", which keeps a level's plain and 3-star values apart.
		/// </summary>
		private static string GetNumberOfTrialsNeededToBeatLevelKey(LevelIdentification levelIdentification)
		{
			return string.Format(NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_KEY_FORMAT, levelIdentification);
		}

		private static string GetNeedsToCountTriesToBeatLevelKey(LevelIdentification levelIdentification)
		{
			return string.Format(NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_KEY_FORMAT, levelIdentification);
		}

		private static string GetNumberOfTrialsNeededToBeatLevelWith3StarsKey(LevelIdentification levelIdentification)
		{
			return string.Format(NUMBER_OF_TRIES_NEEDED_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT, levelIdentification);
		}

		private static string GetNeedsToCountTriesToBeatLevelWith3StarsKey(LevelIdentification levelIdentification)
		{
			return string.Format(NEEDS_TO_COUNT_TRIES_TO_BEAT_LEVEL_WITH_3_STARS_KEY_FORMAT, levelIdentification);
		}

		private static string GetAlreadyAskedForPushPermissionsKey(MapElementIdentification mapElementIdentification)
		{
			return string.Format(ALREADY_ASKED_PUSH_PERMISSIONS_FORMAT, mapElementIdentification);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// A flag reads true only when the stored int is exactly 1. The setter writes only 1 or 0,
		/// and with a default of 0 an unset tab reads as not yet viewed.
		/// </summary>
		public static bool AlreadyViewedStoreSession (StoreTabs storeTab)
		{
			return (PersistenceManager.GetInt32(GetAlreadyViewedStoreSessionKey(storeTab), 0) == 1);
		}
		
		public static void SetAlreadyViewedStoreSession (StoreTabs storeTab, bool viewed)
		{
			PersistenceManager.SetInt32(GetAlreadyViewedStoreSessionKey(storeTab), viewed? 1: 0);
		}

		/// <summary>
		/// Unlike most flags here, the default is 1, so every tutorial counts as needing play until
		/// false has been stored for it.
		/// </summary>
		public static bool NeedsToPlayTutorial(Tutorials tutorialIdentifier)
		{
			return (PersistenceManager.GetInt32(GetNeedsToPlayTutorialKey(tutorialIdentifier), 1) == 1);
		}
		
		public static void SetNeedsToPlayTutorial(Tutorials tutorialIdentifier, bool needsToPlay)
		{
			PersistenceManager.SetInt32(GetNeedsToPlayTutorialKey(tutorialIdentifier), needsToPlay? 1: 0);
		}
		
		public static bool IsConsumableAvailable(Consumables consumable)
		{
			return (PersistenceManager.GetInt32(GetIsConsumableAvailableKey(consumable), 0) == 1);
		}
		
		public static void SetConsumableAvailable(Consumables consumable, bool isAvailable)
		{
			PersistenceManager.SetInt32(GetIsConsumableAvailableKey(consumable), isAvailable? 1: 0);
		}

		public static bool OfferedReviewInLevel(LevelIdentification levelIdentification)
		{
			return (PersistenceManager.GetInt32(GetOfferedReviewInlevelKey(levelIdentification), 0) == 1);
		}

		public static void SetOfferedReviewInLevel(LevelIdentification levelIdentification, bool offered)
		{
			PersistenceManager.SetInt32(GetOfferedReviewInlevelKey(levelIdentification), offered? 1: 0);
		}

		public static bool ShouldNeverOfferReview()
		{
			return (PersistenceManager.GetInt32(NEVER_OFFER_REVIEW_KEY, 0) == 1);
		}
		
		public static void SetShouldNeverOfferReview(bool shouldNeverOfferReview)
		{
			PersistenceManager.SetInt32(NEVER_OFFER_REVIEW_KEY, shouldNeverOfferReview? 1: 0);
		}

		public static bool ShowedIntroduction()
		{
			return (PersistenceManager.GetInt32(SHOWED_INTRODUCTION, 0) == 1);
		}

		public static void SetShowedIntroduction(bool showed)
		{
			PersistenceManager.SetInt32(SHOWED_INTRODUCTION, showed? 1: 0);
		}

		public static bool CanShowVideoReward()
		{
			return (PersistenceManager.GetInt32(CAN_SHOW_VIDEO_REWARD, 0) == 1);
		}
		
		public static void SetCanShowVideoReward(bool canShow)
		{
			PersistenceManager.SetInt32(CAN_SHOW_VIDEO_REWARD, canShow ? 1 : 0);
		}

		/// <summary>
		/// Returns the saved hat name only if HatsDatabase still lists it. A missing key and a
		/// saved name that is no longer in the database both yield "NORMAL".
		/// </summary>
		public static string GetActualHat()
		{
			string savedHatName = PersistenceManager.GetString(ACTUAL_HAT_KEY, "NORMAL");
			return HatsDatabase.Instance.Entries.Contains(savedHatName)?
				savedHatName: "NORMAL";
		}
		
		/// <summary>
		/// Unknown names are dropped without error and the previous selection stays stored, so
		/// GetActualHat can only return a listed name or "NORMAL".
		/// </summary>
		public static void SetActualHat(string hatName)
		{
			if (HatsDatabase.Instance.Entries.Contains(hatName))
			{
				PersistenceManager.SetString(ACTUAL_HAT_KEY, hatName);
			}
		}
		
		/// <summary>
		/// "NORMAL" is reported as available without touching storage, and every other hat defaults
		/// to unavailable. A null name throws NullReferenceException from the Equals call.
		/// </summary>
		public static bool IsHatAvailable(string hatName)
		{
			return hatName.Equals("NORMAL")?
				true: PersistenceManager.GetInt32(GetIsHatAvailableKey(hatName), 0) == 1;
		}
		
		/// <summary>
		/// Writes for "NORMAL" are ignored, so it cannot be made unavailable. IsHatAvailable
		/// returns true for it in any case.
		/// </summary>
		public static void SetIsHatAvailable(string hatName, bool isAvailable)
		{
			if (!hatName.Equals("NORMAL"))
			{
				PersistenceManager.SetInt32(GetIsHatAvailableKey(hatName), isAvailable? 1: 0);
			}
		}

		/// <summary>
		/// Cannon selection follows the hat rules: it is validated against CannonsDatabase, with
		/// "NORMAL" as both the fallback and the always-available entry.
		/// </summary>
		public static string GetActualCannon()
		{
			string savedCannonName = PersistenceManager.GetString(ACTUAL_CANNON_KEY, "NORMAL");
			return CannonsDatabase.Instance.Entries.Contains(savedCannonName) ?
				savedCannonName : "NORMAL";
		}
		
		public static void SetActualCannon(string cannonName)
		{
			if (CannonsDatabase.Instance.Entries.Contains(cannonName))
			{
				PersistenceManager.SetString(ACTUAL_CANNON_KEY, cannonName);
			}
		}
		
		public static bool IsCannonAvailable(string cannonName)
		{
			return cannonName.Equals("NORMAL")?
				true: PersistenceManager.GetInt32(GetIsCannonAvailableKey(cannonName), 0) == 1;
		}
		
		public static void SetIsCannonAvailable(string cannonName, bool isAvailable)
		{
			if (!cannonName.Equals("NORMAL"))
			{
				PersistenceManager.SetInt32(GetIsCannonAvailableKey(cannonName), isAvailable? 1: 0);
			}
		}

		/// <summary>
		/// The three instruction flags default to 1, so each one reads true until it is explicitly
		/// set false.
		/// </summary>
		public static bool NeedsToInstructDiamondBox()
		{
			return (PersistenceManager.GetInt32(NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY, 1) == 1);
		}
		
		public static void SetNeedsToInstructDiamondBox(bool needsToInstruct)
		{
			PersistenceManager.SetInt32(NEEDS_TO_INSTRUCT_DIAMOND_BOX_KEY, needsToInstruct? 1: 0);
		}

		public static bool NeedsToInstructMine()
		{
			return (PersistenceManager.GetInt32(NEEDS_TO_INSTRUCT_MINE, 1) == 1);
		}
		
		public static void SetNeedsToInstructMine(bool needsToInstruct)
		{
			PersistenceManager.SetInt32(NEEDS_TO_INSTRUCT_MINE, needsToInstruct? 1: 0);
		}

		public static bool NeedsToInstructFlag()
		{
			return (PersistenceManager.GetInt32(NEEDS_TO_INSTRUCT_FLAG, 1) == 1);
		}
		
		public static void SetNeedsToInstructFlag(bool needsToInstruct)
		{
			PersistenceManager.SetInt32(NEEDS_TO_INSTRUCT_FLAG, needsToInstruct? 1: 0);
		}

		/// <summary>
		/// Each map element has its own flag, which defaults to not asked.
		/// </summary>
		public static bool AlreadyAskedForPushPermissions(MapElementIdentification mapElementIdentification)
		{
			return (PersistenceManager.GetInt32(GetAlreadyAskedForPushPermissionsKey(mapElementIdentification), 0) == 1);
		}
		
		public static void SetAlreadyAskedForPushPermissions(MapElementIdentification mapElementIdentification, bool alreadyAsked)
		{
			PersistenceManager.SetInt32(GetAlreadyAskedForPushPermissionsKey(mapElementIdentification), alreadyAsked? 1: 0);
		}

		/// <summary>
		/// The value is stored as a string because it is a long. TryParse leaves 0 in the out
		/// variable when the text does not parse, so a missing or unparsable entry returns 0, while
		/// a stored "90" returns 90.
		/// </summary>
		public static long GetGnomeCooldownTimeInSeconds()
		{
			string cooldownStr = PersistenceManager.GetString(GNOME_COOLDOWN_TIME_IN_SECONDS_KEY, "0");
			long cooldownTimeInSeconds = 0;
			if (Int64.TryParse(cooldownStr, out cooldownTimeInSeconds))
			{}
			return cooldownTimeInSeconds;
		}
		
		public static void SetGnomeCooldownTimeInSeconds(long cooldownTimeInSeconds)
		{
			PersistenceManager.SetString(GNOME_COOLDOWN_TIME_IN_SECONDS_KEY, cooldownTimeInSeconds.ToString());
		}

		/// <summary>
		/// Uses the same string-to-long round trip as the cooldown. A result of 0 means the value
		/// was never stored or could not be parsed, and callers cannot tell these apart.
		/// </summary>
		public static long GetGnomeLastTimeShown()
		{
			string lastTimeShownStr = PersistenceManager.GetString(GNOME_LAST_TIME_SHOWN_KEY, "0");
			long lastTimeShown = 0;
			if (Int64.TryParse(lastTimeShownStr, out lastTimeShown))
			{}
			return lastTimeShown;
		}
		
		public static void SetGnomeLastTimeShown(long lastTimeShown)
		{
			PersistenceManager.SetString(GNOME_LAST_TIME_SHOWN_KEY, lastTimeShown.ToString());
		}

		/// <summary>
		/// Returned exactly as stored with a default of 0. No bounds are applied, so a caller using
		/// it as an index must keep it in range.
		/// </summary>
		public static int GetActualIndexOfReviewText()
		{
			return PersistenceManager.GetInt32(ACTUAL_INDEX_OF_REVIEW_TEXT_KEY, 0);
		}
		
		public static void SetActualIndexOfReviewText(int actualIndex)
		{
			PersistenceManager.SetInt32(ACTUAL_INDEX_OF_REVIEW_TEXT_KEY, actualIndex);
		}

		/// <summary>
		/// Defaults to 1, so tries are counted for a level until this flag is cleared. The count
		/// itself lives under the separate key read by GetNumberOfTriesNeededToBeatLevel.
		/// </summary>
		public static bool NeedsToCountTriesToBeatLevel(LevelIdentification levelIdentification)
		{
			return (PersistenceManager.GetInt32(GetNeedsToCountTriesToBeatLevelKey(levelIdentification), 1) == 1);
		}
		
		public static void SetNeedsToCountTriesToBeatLevel(LevelIdentification levelIdentification, bool needsToCount)
		{
			PersistenceManager.SetInt32(GetNeedsToCountTriesToBeatLevelKey(levelIdentification), needsToCount? 1: 0);
		}

		/// <summary>
		/// Defaults to 0. The setter overwrites the value, so counting one more try means reading
		/// this value, adding one and writing the sum back.
		/// </summary>
		public static int GetNumberOfTriesNeededToBeatLevel(LevelIdentification levelIdentification)
		{
			return PersistenceManager.GetInt32(GetNumberOfTrialsNeededToBeatLevelKey(levelIdentification), 0);
		}
		
		public static void SetNumberOfTriesNeededToBeatLevel(LevelIdentification levelIdentification, int numberOfTries)
		{
			PersistenceManager.SetInt32(GetNumberOfTrialsNeededToBeatLevelKey(levelIdentification), numberOfTries);
		}

		/// <summary>
		/// The 3-star flag and count follow the same defaults, 1 and 0, under their own keys,
		/// independent of the plain pair.
		/// </summary>
		public static bool NeedsToCountTriesToBeatLevelWith3Stars(LevelIdentification levelIdentification)
		{
			return (PersistenceManager.GetInt32(GetNeedsToCountTriesToBeatLevelWith3StarsKey(levelIdentification), 1) == 1);
		}
		
		public static void SetNeedsToCountTriesToBeatLevelWith3Stars(LevelIdentification levelIdentification, bool needsToCount)
		{
			PersistenceManager.SetInt32(GetNeedsToCountTriesToBeatLevelWith3StarsKey(levelIdentification), needsToCount? 1: 0);
		}

		public static int GetNumberOfTriesNeededToBeatLevelWith3Stars(LevelIdentification levelIdentification)
		{
			return PersistenceManager.GetInt32(GetNumberOfTrialsNeededToBeatLevelWith3StarsKey(levelIdentification), 0);
		}
		
		public static void SetNumberOfTriesNeededToBeatLevelWith3Stars(LevelIdentification levelIdentification, int numberOfTries)
		{
			PersistenceManager.SetInt32(GetNumberOfTrialsNeededToBeatLevelWith3StarsKey(levelIdentification), numberOfTries);
		}

		/// <summary>
		/// The default here is 1, so with nothing stored this reports true. It returns false only
		/// after false has been written.
		/// </summary>
		public static bool HasBroadcastedFirstSessionEvent()
		{
			return (PersistenceManager.GetInt32(HAS_BROADCASTED_FIRST_SESSION_EVENT, 1) == 1);
		}
		
		public static void SetHasBroadcastedFirstSessionEvent(bool hasBroadcastedFirstSessionEvent)
		{
			PersistenceManager.SetInt32(HAS_BROADCASTED_FIRST_SESSION_EVENT, hasBroadcastedFirstSessionEvent? 1: 0);
		}

		/// <summary>
		/// Diamond totals are floats with a default of 0. A float holds whole numbers exactly only
		/// up to 16,777,216; past that, adding small amounts can leave the total unchanged.
		/// </summary>
		public static float GetTotalDiamondsEverCollected()
		{
			return PersistenceManager.GetFloat(TOTAL_DIAMONDS_EVER_COLLECTED, 0);
		}
		
		public static void SetTotalDiamondsEverCollected(float quantity)
		{
			PersistenceManager.SetFloat(TOTAL_DIAMONDS_EVER_COLLECTED, quantity);
		}

		/// <summary>
		/// The int totals are overwritten by their setters, so increments are a read, add and write
		/// done by the caller.
		/// </summary>
		public static int GetTotalMinesEverTouched()
		{
			return PersistenceManager.GetInt32(TOTAL_MINES_EVER_TOUCHED, 0);
		}
		
		public static void SetTotalMinesEverTouched(int quantity)
		{
			PersistenceManager.SetInt32(TOTAL_MINES_EVER_TOUCHED, quantity);
		}

		public static int GetTotalGnomesEverKilled()
		{
			return PersistenceManager.GetInt32(TOTAL_GNOMES_EVER_KILLED, 0);
		}
		
		public static void SetTotalGnomesEverKilled(int quantity)
		{
			PersistenceManager.SetInt32(TOTAL_GNOMES_EVER_KILLED, quantity);
		}

		public static int GetTotalVideosEverWatched()
		{
			return PersistenceManager.GetInt32(TOTAL_VIDEOS_EVER_WATCHED, 0);
		}
		
		public static void SetTotalVideosEverWatched(int quantity)
		{
			PersistenceManager.SetInt32(TOTAL_VIDEOS_EVER_WATCHED, quantity);
		}

		public static float GetTotalDiamondsEverSpent()
		{
			return PersistenceManager.GetFloat(TOTAL_DIAMONDS_EVER_SPENT, 0);
		}
		
		public static void SetTotalDiamondsEverSpent(float quantity)
		{
			PersistenceManager.SetFloat(TOTAL_DIAMONDS_EVER_SPENT, quantity);
		}

		public static float GetTotalDiamondsEverSpentWithConsumables()
		{
			return PersistenceManager.GetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES, 0);
		}
		
		public static void SetTotalDiamondsEverSpentWithConsumables(float quantity)
		{
			PersistenceManager.SetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_CONSUMABLES, quantity);
		}

		public static float GetTotalDiamondsEverSpentWithHats()
		{
			return PersistenceManager.GetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS, 0);
		}
		
		public static void SetTotalDiamondsEverSpentWithHats(float quantity)
		{
			PersistenceManager.SetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_HATS, quantity);
		}
		
		public static float GetTotalDiamondsEverSpentWithCannons()
		{
			return PersistenceManager.GetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS, 0);
		}
		
		public static void SetTotalDiamondsEverSpentWithCannons(float quantity)
		{
			PersistenceManager.SetFloat(TOTAL_DIAMONDS_EVER_SPENT_WITH_CANNONS, quantity);
		}

		public static bool HasMadeInApp()
		{
			return (PersistenceManager.GetInt32(HAS_MADE_INAPP, 0) == 1);
		}
		
		public static void SetHasMadeInApp(bool hasMadeInApp)
		{
			PersistenceManager.SetInt32(HAS_MADE_INAPP, hasMadeInApp? 1: 0);
		}

		/// <summary>
		/// Lets callers tell a never-written first-open value from a stored 0, since
		/// GetFirstTimeOpenedGame returns 0 in both cases.
		/// </summary>
		public static bool HasFirstTimeOpenedGameKey()
		{
			return PersistenceManager.HasKey(FIRST_TIME_OPENED_GAME);
		}

		/// <summary>
		/// Parsed from decimal text, and missing or unparsable text yields 0.
		/// </summary>
		public static long GetFirstTimeOpenedGame()
		{
			string firstTimeStr = PersistenceManager.GetString(FIRST_TIME_OPENED_GAME, "0");
			long firstTime = 0;
			if (Int64.TryParse(firstTimeStr, out firstTime))
			{}
			return firstTime;
		}
		
		/// <summary>
		/// The long is written as its ToString text, which the getter parses back.
		/// </summary>
		public static void SetFirstTimeOpenedGame(long ticks)
		{
			PersistenceManager.SetString(FIRST_TIME_OPENED_GAME, ticks.ToString());
		}

		/// <summary>
		/// Stores the long as a string in the same way, and returns 0 when the value is absent or
		/// not parseable.
		/// </summary>
		public static long GetLastTimeBroadcastedOpenedTheGameAfterDays()
		{
			string lastTimeStr = PersistenceManager.GetString(LAST_TIME_BROADCASTED_OPENED_THE_GAME, "0");
			long lastTime = 0;
			if (Int64.TryParse (lastTimeStr, out lastTime))
			{}
			return lastTime;
		}
		
		public static void SetLastTimeBroadcastedOpenedTheGameAfterDays(long lastTimeTicks)
		{
			PersistenceManager.SetString(LAST_TIME_BROADCASTED_OPENED_THE_GAME, lastTimeTicks.ToString());
		}

		/// <summary>
		/// This flag, AlreadySawVideoReward and the broadcast flag below default to 0, so they read
		/// false until set.
		/// </summary>
		public static bool HasNoAds()
		{
			return (PersistenceManager.GetInt32(HAS_NO_ADS, 0) == 1);
		}
		
		public static void SetHasNoAds(bool hasNoAds)
		{
			PersistenceManager.SetInt32(HAS_NO_ADS, hasNoAds? 1: 0);
		}

		public static bool AlreadySawVideoReward()
		{
			return (PersistenceManager.GetInt32(ALREADY_SAW_VIDEO_REWARD, 0) == 1);
		}
		
		public static void SetAlreadySawVideoReward(bool alreadySaw)
		{
			PersistenceManager.SetInt32(ALREADY_SAW_VIDEO_REWARD, alreadySaw? 1: 0);
		}

		public static bool BroadcastedFirstSessionClosedTheGameOrOpenedLevel()
		{
			return (PersistenceManager.GetInt32(BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL, 0) == 1);
		}
		
		public static void SetBroadcastedFirstSessionClosedTheGameOrOpenedLevel(bool broadcasted)
		{
			PersistenceManager.SetInt32(BROADCASTED_FIRST_SESSION_CLOSED_THE_GAME_OR_OPENED_LEVEL, broadcasted? 1: 0);
		}


		#endregion
	}
}
