/*
 * Describes an analytics event for a chapter unlocked through an in-app purchase. The event name
 * embeds the chapter's friendly name, looked up in ChaptersDatabase when the name is read. Star
 * and amethyst counts are sent as ranges from a shared static generator instead of raw numbers.
 * The static constructor fills that generator once, before any instance can read it.
 */
using peldador.Analytics;
using peldador.MedievalToyWars.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
namespace peldador.MedievalToyWars.Analytics.Events
{
	public class UnlockedCampaignWithInApp : BaseParametrizedEvent
	{
		#region Constants
			private const string EVENT_NAME_FORMAT = "UnlockedCampaignWithInApp_{0}";
			/// <summary>
			/// Shared by both currency parameters, so stars and amethysts always fall into the same
			/// ranges.
			/// </summary>
			private static readonly LimitGenerator CHAPTER_CURRENCY_LIMIT_GENERATOR = new LimitGenerator();
		#endregion
		
		#region Initialization
		private ChapterIdentification mChapterIdentification;
		private int mCurrentStars;
		private int mCurrentAmethysts;
		private SellChapterIntent _mOrigin;
		
		public UnlockedCampaignWithInApp(ChapterIdentification chapterIdentification, SellChapterIntent origin, int currentStars, int currentAmethysts)
		{
			mChapterIdentification = chapterIdentification;
			mCurrentStars = currentStars;
			mCurrentAmethysts = currentAmethysts;
			_mOrigin = origin;
		}
		
		static UnlockedCampaignWithInApp()
		{
			// The ranges run contiguously from 0 to 100 in steps of twenty, plus a final one
			// starting at 101; ToDefaultString renders them as e.g. "41-60".
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(0, 20);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(21, 40);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(41, 60);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(61, 80);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddLimit(81, 100);
			CHAPTER_CURRENCY_LIMIT_GENERATOR.AddFinalLimit(101);
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				// Looked up on every read, so the database must know the chapter given to the
				// constructor.
				string chapterFriendlyName = ChaptersDatabase.GetChapter(mChapterIdentification).FriendlyName;
				return string.Format(EVENT_NAME_FORMAT, chapterFriendlyName);
			}
		}
		
		[EventParameter]
		public string Origin
		{
			get
			{
				return _mOrigin.ToString();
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
				return CHAPTER_CURRENCY_LIMIT_GENERATOR.GetLimit(mCurrentAmethysts).ToDefaultString();
			}
		}
		#endregion
	}
}
