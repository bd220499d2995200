/*
 * Chapter-purchase event named after the chapter's FriendlyName, carrying the sale intent and
 * banded star and amethyst counts. One static LimitGenerator, filled once in the static
 * constructor, serves both counts. The constructor only stores values, and every conversion
 * happens when a property is read.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;

namespace peldador.MedievalToyWars.Analytics.Events
{

    public class UnlockedCampaignWithDiamonds : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "UnlockedCampaignWithDiamonds_{0}";
        /// <summary>
        /// Bands for stars and amethysts: steps of 20 from 0 to 100, then an open band from 101.
        /// The bounds match the coin bands of the other events, but this class holds its own copy.
        /// </summary>
        private static readonly LimitGenerator CHAPTER_CURRENCY_LIMIT_GENERATOR;

        static UnlockedCampaignWithDiamonds()
        {
            CHAPTER_CURRENCY_LIMIT_GENERATOR = new LimitGenerator();
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(0, 20);
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(21, 40);
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(41, 60);
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(61, 80);
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(81, 100);
            // Example: 95 stars fall between 81 and 100, and 130 fall into the band that starts at
            // 101.
            CHAPTER_CURRENCY_LIMIT_GENERATOR.AddFinalLimit(101);
        }

        private ChapterIdentification mChapterIdentification;
        private int mCurrentStars;
        private int mCurrentAmethysts;
        private SellChapterIntent _mSellChapterIntent;

        public UnlockedCampaignWithDiamonds(ChapterIdentification chapterIdentification, SellChapterIntent sellChapterIntent, int currentStars, int currentAmethysts)
        {
            mChapterIdentification = chapterIdentification;
            mCurrentStars = currentStars;
            mCurrentAmethysts = currentAmethysts;
            _mSellChapterIntent = sellChapterIntent;
        }
        #region implemented abstract members of BaseParametrizedEvent
        public override string EventName
        {
            get
            {
                // The chapter name is resolved on every read, not stored at construction.
                var name = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
                return string.Format(EVENT_NAME_FORMAT, name);
            }
        }

        [EventParameter]
        public string Origin
        {
            get
            {
                // The intent's ToString becomes the Origin text.
                return _mSellChapterIntent.ToString();
            }
        }

        [EventParameter]
        public string CurrentStars
        {
            get
            {
                return CHAPTER_CURRENCY_LIMIT_GENERATOR.GetLimit(mCurrentStars).ToDefaultString();
            }
        }


        [EventParameter]
        public string CurrentAmethysts
        {
            get
            {
                // Amethysts share the star bands, so a count of 21 of either reports the 21 to 40
                // band.
                return CHAPTER_CURRENCY_LIMIT_GENERATOR.GetLimit(mCurrentAmethysts).ToDefaultString();
            }
        }

        #endregion
    }

}
