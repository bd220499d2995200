/*
 * Records the choice made on a free-levels end offer. The event name carries the chapter's
 * FriendlyName, and the choice is the only parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OpenedFreeLevelsEndOffer : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "OpenedFreeLevelsEndOffer_{0}";

        private ChapterIdentification mChapterIdentification;
        private CampaignAdvertisingChoice _mAction;

        public OpenedFreeLevelsEndOffer(ChapterIdentification chapterIdentification, CampaignAdvertisingChoice action)
        {
            mChapterIdentification = chapterIdentification;
            _mAction = action;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // The chapter is resolved through ChaptersDatabase on every read of EventName;
                // construction does no lookup, so an unresolvable chapter only shows up when the
                // name is read.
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
