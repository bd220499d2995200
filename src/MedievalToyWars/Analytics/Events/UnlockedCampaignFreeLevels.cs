/*
 * Records that a chapter's free levels were unlocked. The event is named after the chapter's
 * FriendlyName and flags whether the new campaign was visited.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class UnlockedCampaignFreeLevels : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "UnlockedFreeLevels_{0}";

        private ChapterIdentification mChapterIdentification;
        private bool _mVisitedTheNewCampaign;

        public UnlockedCampaignFreeLevels(ChapterIdentification chapterIdentification, bool visitedTheNewCampaign)
        {
            mChapterIdentification = chapterIdentification;
            _mVisitedTheNewCampaign = visitedTheNewCampaign;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // Looked up from ChaptersDatabase each time the name is read, so the name reflects
                // the database entry at that moment rather than at construction.
                var chapterName = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
                return string.Format(EVENT_NAME_FORMAT, chapterName);
            }
        }

        [EventParameter]
        public string VisitedTheNewCampaign
        {
            get
            {
                return _mVisitedTheNewCampaign.ToString();
            }
        }
        #endregion
    }
}
