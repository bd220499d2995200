/*
 * Builds a finished-level analytics event whose name includes the level's underscore string, and
 * sends the player's running totals as string parameters. The constructor only copies values. Each
 * getter converts its value when it is read: diamond, star and amethyst counts go through shared
 * static LimitGenerator bands, and the other counters go out as plain integer text.
 * NeedsToBroadcast is a static check against a fixed level list and is independent of any
 * instance.
 */
using System.Linq;
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;

namespace peldador.MedievalToyWars.Analytics.Events
{

    public class FinishedLevel : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "FinishedLevel_{0}";

        /// <summary>
        /// Fixed list of nine levels that NeedsToBroadcast accepts. Membership depends on the
        /// default equality of LevelIdentification. Adding an entry here makes NeedsToBroadcast
        /// return true for that level.
        /// </summary>
        private static readonly LevelIdentification[] LEVELS_TO_BROADCAST = new LevelIdentification[] {
            new LevelIdentification(0, 1, 4), new LevelIdentification(0, 3, 4), new LevelIdentification(0, 5, 4), new LevelIdentification(0, 7, 4), new LevelIdentification(0, 8, 4),
            new LevelIdentification(1, 1, 4), new LevelIdentification(1, 3, 4), new LevelIdentification(1, 5, 4), new LevelIdentification(1, 7, 4),
        };

        /// <summary>
        /// Bands for diamond counts. They are filled once in the static constructor and shared by
        /// every instance, and the field cannot be reassigned after that.
        /// </summary>
        private static readonly LimitGenerator DIAMONDS_LIMIT_GENERATOR;
        /// <summary>
        /// Bands used for both stars and amethysts. Diamonds use their own, wider bands.
        /// </summary>
        private static readonly LimitGenerator CHAPTER_COINS_LIMIT_GENERATOR;

        /// <summary>
        /// Runs once, before the type is first used, so both generators are filled before any
        /// getter calls GetLimit. The bands start at 0 and leave no gaps. Diamonds step by 100 up
        /// to 500, and anything from 501 goes to the final open band. Stars and amethysts step by
        /// 20 up to 100, and anything from 101 goes to the final band.
        /// </summary>
        static FinishedLevel()
        {
            DIAMONDS_LIMIT_GENERATOR = new LimitGenerator();
            DIAMONDS_LIMIT_GENERATOR.AddLimit(0, 100);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(101, 200);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(201, 300);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(301, 400);
            DIAMONDS_LIMIT_GENERATOR.AddLimit(401, 500);
            // Example: 250 owned diamonds fall between 201 and 300, and 1000 falls into the final
            // band that starts at 501.
            DIAMONDS_LIMIT_GENERATOR.AddFinalLimit(501);

            CHAPTER_COINS_LIMIT_GENERATOR = new LimitGenerator();
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(0, 20);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(21, 40);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(41, 60);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(61, 80);
            CHAPTER_COINS_LIMIT_GENERATOR.AddLimit(81, 100);
            // Example: with the bounds 0–20 and 21–40 given here, a count of 20 and a count of 21
            // land in different bands.
            CHAPTER_COINS_LIMIT_GENERATOR.AddFinalLimit(101);
        }


        private LevelIdentification mLevelIdentification;

        /// <summary>
        /// Raw counts, stored unbanded. The four fields here are bucketed by the getters, and the
        /// six below are sent as exact numbers.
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
        /// Stores every argument as given, with no validation. Negative or very large values are
        /// only interpreted later, when the getters run.
        /// </summary>
        public FinishedLevel(LevelIdentification levelIdentification,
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
            mLevelIdentification = levelIdentification;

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
                // Rebuilt on every read from the level's underscore string, so each level reports
                // under its own event name instead of through a level parameter.
                return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString());
            }
        }

        [EventParameter]
        public string TotalDiamondsCurrentlyOwned
        {
            get
            {
                // Sends the band, not the count, so players holding 120 and 180 diamonds produce
                // the same value.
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
                // Stars use the 20-step coin bands rather than the diamond bands, so 120 stars
                // already fall into the open band from 101.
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
                // Exact integer text with no grouping; for example, 7 becomes "7".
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
        /// Linear search over the nine entries. Returns false for any level not in the list.
        /// </summary>
        public static bool NeedsToBroadcast(LevelIdentification levelIdentification)
        {
            return LEVELS_TO_BROADCAST.Contains(levelIdentification);
        }
    }
}
