/*
 * Maps game progress and settings to keys in the shared persistence manager and reads them back
 * with defaults. Each key comes from a format constant filled with an identifier's text, so two
 * identifiers that print the same share one slot. Flags are stored as Int32 1 or 0 and read as
 * true only when exactly 1. Currency values and the version are floats, and generator times are
 * tick counts kept as strings. PersistenceBridge.Initialize must have run first, since every
 * method goes through PersistenceBridge.PersistenceManager.
 */
using System;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;

namespace peldador.NewToyWars
{
    public static class SaveManager
    {
        /// <summary>
        /// Changing any of these texts leaves previously saved values under the old key, where this
        /// class no longer reads them.
        /// </summary>
        private const String STATE_OF_LEVEL_KEY_FORMAT = "StateOfLevel{0}";
        private const String NUMBER_OF_STARS_IN_LEVEL_KEY_FORMAT = "NumberOfStarsInLevel{0}";
        /// <summary>
        /// Placeholder 0 takes the animation type and 1 the level, so the animation type comes
        /// first in the key.
        /// </summary>
        private const String GENERIC_FLAG_ANIMATION_PENDING_IN_LEVEL_KEY_FORMAT = "IsFlagAnimation{0}PendingIn{1}";
        private const String UNLOCKED_START_LEVEL_KEY_FORMAT = "AlreadyUnlockedStartLevel{0}";
        private const String UNLOCKED_START_MAP_ELEMENT_KEY_FORMAT = "AlreadyUnlockedStartMapElement{0}";
        private const String FLAG_TO_FOCUS_KEY = "FlagToFocus";
        private const String ACTUAL_VALUE_OF_CURRENCY_KEY_FORMAT = "ActualValueOfCurrency{0}";
        private const String CURRENCY_GENERATOR_LAST_TIME_USED_KEY_FORMAT = "LastTimeUsed_CurrencyGenerator_{0}";
        private const String MAP_ELEMENT_VISIBLE_KEY_FORMAT = "MapElement_{0}_IsVisible";
        /// <summary>
        /// Same order as the level variant: placeholder 0 is the animation type and 1 the map
        /// element.
        /// </summary>
        private const String MAP_ELEMENT_ANIMATION_PENDING_KEY_FORMAT = "IsAnimation{0}PendingIn{1}";
        private const String GROUP_CONSTRAINT_KEY_FORMAT = "GroupConstraintIsFree_{0}";
        private const String DURABLE_GOOD_IS_BUYED = "IsGoodBuyed_{0}";
        private const String IS_MUTED_KEY = "IsMuted";
        private const String ACTUAL_VERSION_KEY = "Version";

        /// <summary>
        /// Level and map element keys use the identifier's ToString text, so changing that text
        /// also changes every key built from it.
        /// </summary>
        private static String GetLevelIdentifierPart(LevelIdentification levelIdentification)
        {
            return levelIdentification.ToString();
        }

        private static String GetMapElementPart(MapElementIdentification mapElementIdentification)
        {
            return mapElementIdentification.ToString();
        }

        private static String GetStateOfLevelKey(LevelIdentification levelIdentification)
        {
            return String.Format(STATE_OF_LEVEL_KEY_FORMAT, GetLevelIdentifierPart(levelIdentification));
        }

        private static String GetNumberOfStarsInLevelKey(LevelIdentification levelIdentification)
        {
            return String.Format(NUMBER_OF_STARS_IN_LEVEL_KEY_FORMAT, GetLevelIdentifierPart(levelIdentification));
        }

        private static String GetUnlockedStartLevelKey(ChapterIdentification chapterIdentification)
        {
            return String.Format(UNLOCKED_START_LEVEL_KEY_FORMAT, chapterIdentification);
        }

        private static String GetUnlockedStartMapElementKey(MapElementIdentification mapElementIdentification)
        {
            return String.Format(UNLOCKED_START_MAP_ELEMENT_KEY_FORMAT, mapElementIdentification);
        }

        private static String GetActualValueOfCurrencyKey(String currencyIdentifier)
        {
            return String.Format(ACTUAL_VALUE_OF_CURRENCY_KEY_FORMAT, currencyIdentifier);
        }

        private static String GetCurrencyGeneratorLastUsedKey(MapElementIdentification currencyGeneratorIdenfication)
        {
            return String.Format(CURRENCY_GENERATOR_LAST_TIME_USED_KEY_FORMAT, GetMapElementPart(currencyGeneratorIdenfication));
        }

        private static String GetMapElementIsVisibleKey(MapElementIdentification mapElementIdentification)
        {
            return String.Format(MAP_ELEMENT_VISIBLE_KEY_FORMAT, GetMapElementPart(mapElementIdentification));
        }

        private static String GetGroupConstraintKey(LevelIdentification levelIdentification)
        {
            return String.Format(GROUP_CONSTRAINT_KEY_FORMAT, levelIdentification);
        }

        private static String GetPendingAnimationKey(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType)
        {
            return String.Format(GENERIC_FLAG_ANIMATION_PENDING_IN_LEVEL_KEY_FORMAT, flagAnimationType, levelIdentification);
        }

        private static String GetPendingAnimationKey(MapElementIdentification mapElementIdentification, String mapElementAnimationsType)
        {
            return String.Format(MAP_ELEMENT_ANIMATION_PENDING_KEY_FORMAT, mapElementAnimationsType, mapElementIdentification);
        }

        private static String GetDurableGoodIsBuyedKey(DurableGood durableGood)
        {
             // Keyed by durableGood.GetIdentification() and not by the object, so goods with the
             // same identification share one purchase flag.
             return String.Format(DURABLE_GOOD_IS_BUYED, durableGood.GetIdentification());           
        }

        public static LevelIdentification GetFlagToFocus()
        {
            // With no saved key, the default is the text of LevelIdentification(0, 0, 0), parsed
            // back by FromStringValue. SetFlagToFocus also writes ToString text, so stored values
            // keep a form that FromStringValue reads.
            var levelIdentificationAsString = PersistenceBridge.PersistenceManager.GetString(FLAG_TO_FOCUS_KEY, new LevelIdentification(0, 0, 0).ToString());

            return LevelIdentification.FromStringValue(levelIdentificationAsString);
        }

        public static LevelStateContainer GetLevelState(LevelIdentification levelIdentification)
        {
            // A level with no saved state reads as 0 cast to LevelStates.
            var levelState = (LevelStates)PersistenceBridge.PersistenceManager.GetInt32(GetStateOfLevelKey(levelIdentification), 0);
            NumberOfStars? numberOfStars = null;

            // Stars are read only for accomplished levels; for any other state numberOfStars stays
            // null, even if a stars key was written.
            if (levelState == LevelStates.Accomplished)
            {
                var numberOfStarsKey = GetNumberOfStarsInLevelKey(levelIdentification);

                // -1 stands for a missing stars key, so an accomplished level with no saved stars
                // gets null instead of a cast value.
                var rawNumberOfStars = PersistenceBridge.PersistenceManager.GetInt32(numberOfStarsKey, -1);
                if (rawNumberOfStars != -1)
                {
                    numberOfStars = (NumberOfStars)rawNumberOfStars;
                }
            }

            return new LevelStateContainer(levelState, numberOfStars);
        }

        public static Boolean AlreadyUnlockedStartLevel(ChapterIdentification chapterIdentification)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetUnlockedStartLevelKey(chapterIdentification), 0) == 1) ? true : false;
        }

        public static Boolean AlreadyUnlockedStartMapElement(MapElementIdentification  mapElementIdentification)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetUnlockedStartMapElementKey(mapElementIdentification), 0) == 1) ? true : false;
        }

        public static Single GetValueOfCurrency(String currencyIdentifier)
        {
            // A currency that was never saved reads as 0.
            return PersistenceBridge.PersistenceManager.GetFloat(GetActualValueOfCurrencyKey(currencyIdentifier), 0);
        }

        public static Boolean IsMapElementVisible(MapElementIdentification mapElementIdentification)
        {
            // The database entry supplies the default when nothing is saved, so an element that
            // was never shown or hidden keeps its configured visibility. The entry is looked up on
            // every call, even when a saved value exists.
            var mapElement = MapElementsDatabase.Instance.Entries[mapElementIdentification];

            return (PersistenceBridge.PersistenceManager.GetInt32(GetMapElementIsVisibleKey(mapElementIdentification), mapElement.DefaultVisibilityState ? 1 : 0) == 1);
        }

        public static Int64 GetLastTimeUsedCurrencyGenerator(MapElementIdentification currencyGeneratorIdentification)
        {
            // A missing key defaults to the text "0", which parses to 0 ticks.
            var ticksAsString = PersistenceBridge.PersistenceManager.GetString(GetCurrencyGeneratorLastUsedKey(currencyGeneratorIdentification), 0.ToString());

            Int64 ticks;
            // If parsing fails, TryParse sets ticks to 0, so unreadable text reads as never
            // used.
            Int64.TryParse(ticksAsString, out ticks);

            return ticks;
        }

        public static Boolean IsGroupConstraintFree(LevelIdentification levelIdentification)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetGroupConstraintKey(levelIdentification), 0) == 1) ? true : false;
        }

        public static Boolean IsDurableGoodBuyed(DurableGood durableGood)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetDurableGoodIsBuyedKey(durableGood), 0) == 1) ? true : false;
        }

        public static Boolean IsMuted()
        {
            // A missing key reads as 0, so sound is not muted until SetIsMuted(true) is saved.
            return (PersistenceBridge.PersistenceManager.GetInt32(IS_MUTED_KEY, 0) == 1) ? true : false;
        }

        public static Single GetVersion()
        {
            // Without a saved version, the current version from BundleIdentifierDatabase is
            // returned, so a first run looks like an up-to-date one here; HasVersionSetted tells
            // the two apart.
            return PersistenceBridge.PersistenceManager.GetFloat(ACTUAL_VERSION_KEY, BundleIdentifierDatabase.Instance.Entries.Version);
        }

        public static void SetFlagToFocus(LevelIdentification levelIdentification)
        {
            PersistenceBridge.PersistenceManager.SetString(FLAG_TO_FOCUS_KEY, levelIdentification.ToString());
        }

        public static void SetLevelState(LevelIdentification levelIdentification, LevelStates levelState)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetStateOfLevelKey(levelIdentification), (Int32)levelState);
        }

        /// <summary>
        /// Separate from SetLevelState; GetLevelState returns these stars only after the level's
        /// state is saved as Accomplished.
        /// </summary>
        public static void SetLevelStars(LevelIdentification levelIdentification, NumberOfStars numberOfStars)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetNumberOfStarsInLevelKey(levelIdentification), (Int32)numberOfStars);
        }

        public static void SetAlreadyUnlockedStartLevel(ChapterIdentification chapterIdentification, Boolean unlocked)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetUnlockedStartLevelKey(chapterIdentification), unlocked ? 1 : 0);
        }

        public static void SetAlreadyUnlockedStartMapElement(MapElementIdentification mapElementIdentification, Boolean unlocked)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetUnlockedStartMapElementKey(mapElementIdentification), unlocked ? 1 : 0);
        }

        public static void SetValueOfCurrency(String currencyIdentifier, Single value)
        {
            PersistenceBridge.PersistenceManager.SetFloat(GetActualValueOfCurrencyKey(currencyIdentifier), value);
        }

        public static void SetIsMapElementVisible(MapElementIdentification mapElementIdentification, Boolean unlocked)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetMapElementIsVisibleKey(mapElementIdentification), unlocked ? 1 : 0);
        }

        public static void SetLastTimeUsedCurrencyGenerator(MapElementIdentification currencyGeneratorIdentification, Int64 ticks)
        {
            // Stored as decimal text, which GetLastTimeUsedCurrencyGenerator reads back with
            // Int64.TryParse.
            PersistenceBridge.PersistenceManager.SetString(GetCurrencyGeneratorLastUsedKey(currencyGeneratorIdentification), ticks.ToString());
        }

        public static void SetGroupConstraintFree(LevelIdentification levelIdentification, Boolean isFree)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetGroupConstraintKey(levelIdentification), isFree ? 1 : 0);
        }

        public static void SetDurableGoodBuyed(DurableGood durableGood, Boolean isBuyed)
        {
            PersistenceBridge.PersistenceManager.SetInt32(GetDurableGoodIsBuyedKey(durableGood), isBuyed ? 1 : 0);
        }

        public static Boolean IsPendingAnimation(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetPendingAnimationKey(levelIdentification, flagAnimationType), 0) == 1) ? true : false;
        }

        public static Boolean IsPendingAnimation(MapElementIdentification mapElementIdentification, String mapElementAnimationsType)
        {
            return (PersistenceBridge.PersistenceManager.GetInt32(GetPendingAnimationKey(mapElementIdentification, mapElementAnimationsType), 0) == 1) ? true : false;
        }

        public static void SetIsPendingAnimation(LevelIdentification levelIdentification, FlagAnimationType flagAnimationType, Boolean isPending)
        {
            // Clearing a pending animation deletes the key instead of writing 0;
            // IsPendingAnimation treats a missing key as 0, so it returns false in both cases.
            var identifier = GetPendingAnimationKey(levelIdentification, flagAnimationType);

            if (isPending)
            {
                PersistenceBridge.PersistenceManager.SetInt32(identifier, 1);
            }
            else
            {
                PersistenceBridge.PersistenceManager.DeleteKey(identifier);
            }
        }

        public static void SetIsPendingAnimation(MapElementIdentification mapElementIdentification, String mapElementAnimationsType, Boolean isPending)
        {
            // Same delete-on-false scheme as the level overload.
            var identifier = GetPendingAnimationKey(mapElementIdentification, mapElementAnimationsType);
            if (isPending)
            {
                PersistenceBridge.PersistenceManager.SetInt32(identifier, 1);
            }
            else
            {
                PersistenceBridge.PersistenceManager.DeleteKey(identifier);
            }
        }

        public static void SetIsMuted(Boolean isMuted)
        {
            PersistenceBridge.PersistenceManager.SetInt32(IS_MUTED_KEY, isMuted ? 1 : 0);
        }

        public static void SetVersion(Single version)
        {
            PersistenceBridge.PersistenceManager.SetFloat(ACTUAL_VERSION_KEY, version);
        }

        public static Boolean HasVersionSetted()
        {
            return PersistenceBridge.PersistenceManager.HasKey(ACTUAL_VERSION_KEY);
        }
    }
}
