/*
 * Builds a return-visit event whose name includes the number of days away, carrying the same
 * player totals as the finished-level event. Diamond, star and amethyst counts are banded by
 * static LimitGenerator instances built once for this type; the other counters go out as plain
 * integers. NeedsToReport is a static gate on the day count and is independent of any instance.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;
using peldador.Utils;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedTheGameAfterDays : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "OpenedTheGameAfter_{0}_Days";
        /// <summary>
        /// Inclusive upper bound used by NeedsToReport. Raising it widens the range of day counts
        /// that pass the check.
        /// </summary>
        private const int MAXIMUM_DAYS = 10;

        /// <summary>
        /// This class's own copies of the bands, separate from FinishedLevel's even though they are
        /// filled with the same bounds. Changing one class does not change the other.
        /// </summary>
        private static readonly LimitGenerator DIAMONDS_LIMIT_GENERATOR;
        private static readonly LimitGenerator CHAPTER_COINS_LIMIT_GENERATOR;

        /// <summary>
        /// Runs once, before the type is first used. Diamond bands step by 100 from 0 to 500, with
        /// a final band from 501. Star and amethyst bands step by 20 from 0 to 100, with a final
        /// band from 101.
        /// </summary>
        static OpenedTheGameAfterDays()
        {
            DIAMONDS_LIMIT_GENERATOR = new LimitGenerator();
            DIAMONDS_LIMIT_GENERATOR.AddLimit(0, 100);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(101, 200);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(201, 300);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(301, 400);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(401, 500);
            // Example: 499 diamonds fall between 401 and 500, and 501 falls into the open final
            // band.
            DIAMONDS_LIMIT_GENERATOR.AddFinalLimit(501);

            CHAPTER_COINS_LIMIT_GENERATOR = new LimitGenerator();
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(0, 20);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(21, 40);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(41, 60);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(61, 80);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(81, 100);
            // Example: 0 amethysts fall into the first band, 0 to 20.
            CHAPTER_COINS_LIMIT_GENERATOR.AddFinalLimit(101);
        }

        /// <summary>
        /// Used only to build the event name. The constructor does not check it against
        /// MAXIMUM_DAYS; that check exists only in NeedsToReport.
        /// </summary>
        private int mDays;

        /// <summary>
        /// Raw values, banded only when the getters run.
        /// </summary>
        private int mTotalDiamondsCurrentlyOwned;
        private int mTotalDiamondsEverCollected;
        private int mCurrentStars;
        private int mCurrentAmethysts;


        private int _mTotalMinesEverTouched;
        private int _mTotalGnomesEverKilled;
        private int _mTotalVideosEverWatched;
        private int _mTotalDiamondsEverSpent;
        private int _mTotalDiamondsEverSpentWithConsumables;
        private int _mTotalDiamondsEverSpentWithHatsAndCannons;

        /// <summary>
        /// Copies each argument unchanged, with no range checks.
        /// </summary>
        public OpenedTheGameAfterDays(int days, 
                                      int totalDiamondsCurrentlyOwned, 
                                      int totalDiamondsEverCollected, 
                                      int currentStars, 
                                      int currentAmethysts, 
                                      int totalMinesEverTouched, 
                                      int totalGnomesEverKilled, 
                                      int totalVideosEverWatched, 
                                      int totalDiamondsEverSpent, 
                                      int totalDiamondsEverSpentWithConsumables, 
                                      int totalDiamondsEverSpentWithHatsAndCannons)
        {
            mDays = days;

            mTotalDiamondsCurrentlyOwned = totalDiamondsCurrentlyOwned;
            mTotalDiamondsEverCollected = totalDiamondsEverCollected;
            mCurrentStars = currentStars;
            mCurrentAmethysts = currentAmethysts;
            _mTotalMinesEverTouched = totalMinesEverTouched;
            _mTotalGnomesEverKilled = totalGnomesEverKilled;
            _mTotalVideosEverWatched = totalVideosEverWatched;
            _mTotalDiamondsEverSpent = totalDiamondsEverSpent;
            _mTotalDiamondsEverSpentWithConsumables = totalDiamondsEverSpentWithConsumables;
            _mTotalDiamondsEverSpentWithHatsAndCannons = totalDiamondsEverSpentWithHatsAndCannons;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // Example: a days value of 3 gives OpenedTheGameAfter_3_Days, so each day count
                // becomes a separate event name.
                var eventName = string.Format(EVENT_NAME_FORMAT, mDays);
                return eventName;
            }
        }

        [EventParameter]
        public string TotalDiamondsCurrentlyOwned
        {
            get
            {
                // Reports the band containing the owned diamonds; for example, 350 falls between
                // 301 and 400.
                return DIAMONDS_LIMIT_GENERATOR.GetLimit(mTotalDiamondsCurrentlyOwned).ToDefaultString();
            }
        }

        [EventParameter]
        public string TotalDiamondsEverCollected
        {
            get
            {
                return DIAMONDS_LIMIT_GENERATOR.GetLimit(mTotalDiamondsEverCollected).ToDefaultString();
            }
        }

        [EventParameter]
        public string CurrentStars
        {
            get
            {
                // Stars use the 20-step bands; for example, 45 falls between 41 and 60.
                return CHAPTER_COINS_LIMIT_GENERATOR.GetLimit(mCurrentStars).ToDefaultString();
            }
        }

        [EventParameter]
        public string CurrentAmethysts
        {
            get
            {
                return CHAPTER_COINS_LIMIT_GENERATOR.GetLimit(mCurrentAmethysts).ToDefaultString();
            }
        }

        [EventParameter]
        public string TotalMinesEverTouched
        {
            get
            {
                // Exact count as integer text, with no banding.
                return _mTotalMinesEverTouched.ToString();
            }
        }

        [EventParameter]
        public string TotalGnomesEverKilled
        {
            get
            {
                return _mTotalGnomesEverKilled.ToString();
            }
        }

        [EventParameter]
        public string TotalVideosEverWatched
        {
            get
            {
                return _mTotalVideosEverWatched.ToString();
            }
        }

        [EventParameter]
        public string TotalDiamondsEverSpent
        {
            get
            {
                return _mTotalDiamondsEverSpent.ToString();
            }
        }

        [EventParameter]
        public string TotalDiamondsEverSpentWithConsumables
        {
            get
            {
                return _mTotalDiamondsEverSpentWithConsumables.ToString();
            }
        }

        [EventParameter]
        public string TotalDiamondsEverSpentWithHatsAndCannons
        {
            get
            {
                return _mTotalDiamondsEverSpentWithHatsAndCannons.ToString();
            }
        }
        #endregion


        /// <summary>
        /// True only for 1 through 10. A days value of 0 or below gives false, 10 gives true, and
        /// 11 gives false.
        /// </summary>
        public static bool NeedsToReport(int days)
        {
            return days > 0 && days <= MAXIMUM_DAYS;
        }
    }
}
