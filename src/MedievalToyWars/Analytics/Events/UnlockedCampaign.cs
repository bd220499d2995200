/*
 * Chapter-unlock event named after the chapter's FriendlyName from ChaptersDatabase, with the
 * currency used sent as the unlock method.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class UnlockedCampaign : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "UnlockedCampaign_{0}";
        /// <summary>
        /// Substitute text for a null currency, so the UnlockMethod parameter is never null.
        /// </summary>
        private const string NULL_CURRENCY_NAME = "InApp";

        private ChapterIdentification mChapterIdentification;
        private string _mCurrency;

        public UnlockedCampaign(ChapterIdentification chapterIdentification, string currency)
        {
            mChapterIdentification = chapterIdentification;
            _mCurrency = currency;
        }

        #region implemented abstract members of BaseParametrizedEvent
        public override string EventName
        {
            get
            {
                var name = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
                return string.Format(EVENT_NAME_FORMAT, name);
            }
        }

        [EventParameter]
        public string UnlockMethod
        {
            get
            {
                // Only null is replaced; an empty string passes through unchanged.
                return _mCurrency ?? NULL_CURRENCY_NAME;
            }
        }
        #endregion
    }

}
