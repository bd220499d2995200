/*
 * Records the choice made on a campaign-end offer. The event is named after the chapter's
 * FriendlyName from ChaptersDatabase, and the choice is sent through its ToString.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedCampaignEndOffer : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "OpenedCampaignEndOffer_{0}";

        private ChapterIdentification mChapterIdentification;
        private CampaignAdvertisingChoice _mAction;

        public OpenedCampaignEndOffer(ChapterIdentification chapterIdentification, CampaignAdvertisingChoice action)
        {
            mChapterIdentification = chapterIdentification;
            _mAction = action;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // The lookup runs each time the name is read, not in the constructor, so
                // ChaptersDatabase must resolve the chapter at reporting time.
                var name = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
                return string.Format(EVENT_NAME_FORMAT, name);
            }
        }

        [EventParameter]
        public string Action
        {
            get
            {
                return _mAction.ToString();
            }
        }
        #endregion
    }
}
