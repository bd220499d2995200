/*
 * Keeps a single per-level retry counter in static state, with five named counters registered once
 * in the static constructor. Each level retry is reported through CountOnLevelRetry, which
 * advances all five counters for that level. Other code reads the counter through
 * LevelRetryCounter, using the aliases in LevelCountersAliases.
 */
namespace peldador.MedievalToyWars
{
    public static class RetryCounters
    {
        #region Constants
        #region Level Counters
        /// <summary>
        /// Each quantity is passed to CreateCounter with its alias: tutorial 3, shield 5,
        /// trajectory 5, consumable advertising 5, interstitial 4.
        /// </summary>
        private const int RETRIES_TO_SHOW_TUTORIAL_COUNTER_QUANTITY = 3;
        private const int SHIELD_COUNTER_QUANTITY = 5;
        private const int COMPLETE_PROJECTILE_TRAJECTORY_COUNTER_QUANTITY = 5;
        private const int CONSUMABLE_ADVERTISING_COUNTER_QUANTITY = 5;
        private const int INTERSTITIAL_COUNTER_QUANTITY = 4;
        #endregion
        #endregion

        #region Private variables
        private static NewToyWars.RetryCounter<NewToyWars.Levels.Identification.LevelIdentification> _sLevelRetryCounter;
        #endregion

        #region Constructors
        /// <summary>
        /// Runs before the first use of the class, so every alias is registered before
        /// CountOnLevelRetry or any reader can reach the counter.
        /// </summary>
        static RetryCounters()
        {
            _sLevelRetryCounter = new NewToyWars.RetryCounter<NewToyWars.Levels.Identification.LevelIdentification>();
            _sLevelRetryCounter.CreateCounter(LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER, RETRIES_TO_SHOW_TUTORIAL_COUNTER_QUANTITY);
            _sLevelRetryCounter.CreateCounter(LevelCountersAliases.SHIELD_COUNTER, SHIELD_COUNTER_QUANTITY);
            _sLevelRetryCounter.CreateCounter(LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER, COMPLETE_PROJECTILE_TRAJECTORY_COUNTER_QUANTITY);
            _sLevelRetryCounter.CreateCounter(LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER, CONSUMABLE_ADVERTISING_COUNTER_QUANTITY);
            _sLevelRetryCounter.CreateCounter(LevelCountersAliases.INTERSTITIAL_COUNTER, INTERSTITIAL_COUNTER_QUANTITY);
        }
        #endregion

        #region Proprerties
        public static NewToyWars.RetryCounter<NewToyWars.Levels.Identification.LevelIdentification> LevelRetryCounter
        {
            get
            {
                return _sLevelRetryCounter;
            }
        }
        #endregion

        #region Public Methods
        #region OnRetry Methods
        /// <summary>
        /// Applies the count logic for all situations
        /// that happen when a retry is made in a level.
        /// </summary>
        public static void CountOnLevelRetry(NewToyWars.Levels.Identification.LevelIdentification levelIdentification)
        {
            // Calls AddCounter once per alias for the given level. A new alias must be added both
            // here and in the static constructor to be counted on retries.
            LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.RETRIES_TO_SHOW_TUTORIAL_COUNTER);
            LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.SHIELD_COUNTER);
            LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.COMPLETE_PROJECTILE_TRAJECTORY_COUNTER);
            LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER);
            LevelRetryCounter.AddCounter(levelIdentification, LevelCountersAliases.INTERSTITIAL_COUNTER);
        }
        #endregion
        #endregion

        /// <summary>
        /// Each alias string equals its constant name and serves as the key passed to CreateCounter
        /// and AddCounter.
        /// </summary>
        public static class LevelCountersAliases
        {
            public const string RETRIES_TO_SHOW_TUTORIAL_COUNTER = "RETRIES_TO_SHOW_TUTORIAL_COUNTER";
            public const string SHIELD_COUNTER = "SHIELD_COUNTER";
            public const string COMPLETE_PROJECTILE_TRAJECTORY_COUNTER = "COMPLETE_PROJECTILE_TRAJECTORY_COUNTER";
            public const string CONSUMABLE_ADVERTISING_COUNTER = "CONSUMABLE_ADVERTISING_COUNTER";
            public const string INTERSTITIAL_COUNTER = "INTERSTITIAL_COUNTER";
        }
    }
}
