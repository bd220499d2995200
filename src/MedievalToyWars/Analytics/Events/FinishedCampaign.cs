/*
 * Analytics event for finishing a campaign chapter, named after the chapter's friendly name from
 * the chapters database. The private constructor is reached only through two factories. They set
 * FollowingAction either to OpenedLevel followed by the opened level's underscore string, or to
 * ClosedTheGame.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

	namespace peldador.MedievalToyWars.Analytics.Events
	{
		public class FinishedCampaign : BaseParametrizedEvent
		{
			const string EVENT_NAME_FORMAT = "FinishedCampaign_{0}"; 

			const string OPENED_LEVEL_VALUE_FORMAT = "OpenedLevel{0}";
			const string CLOSED_THE_GAME_VALUE = "ClosedTheGame";

			ChapterIdentification mChapterIdentification;
			string _mFollowingAction;

			FinishedCampaign(ChapterIdentification finishedCampaignIdentification, string followingAction)
			{
				this.mChapterIdentification = finishedCampaignIdentification;
				this._mFollowingAction = followingAction;
			}
			
			public static FinishedCampaign CreateFromOpenedLevel (ChapterIdentification finishedCampaignIdentification, LevelIdentification openedLevelIdentification)
			{
				return new FinishedCampaign (finishedCampaignIdentification, string.Format (OPENED_LEVEL_VALUE_FORMAT, openedLevelIdentification.ToUnderscoreString()));
			}
			
			public static FinishedCampaign CreateFromClosedTheGame (ChapterIdentification finishedCampaignidentification)
			{
				return new FinishedCampaign (finishedCampaignidentification, CLOSED_THE_GAME_VALUE);
			}

			public override string EventName
			{
				get 
				{
					// The lookup is deferred until the name is read, so the name reflects the
					// database at that moment, not at construction.
					string campaignFriendlyName = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
					return string.Format (EVENT_NAME_FORMAT, campaignFriendlyName);
				}
			}

			[EventParameter]
			public string FollowingAction
			{
				get
				{
					return _mFollowingAction;
				}
			}
		}
	}
