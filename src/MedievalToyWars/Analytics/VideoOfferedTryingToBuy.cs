/*
 * Describes the analytics event for a video offered while trying to buy an item. The question
 * number goes into the event name, and the watched flag and item name are sent as parameters.
 */
using peldador.Analytics;
namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedTryingToBuy : BaseParametrizedEvent
	{
		#region Constants
		private const string EVENT_NAME_FORMAT = "Video_OfferedTryingToBuy_Question{0}";
		#endregion
		
		#region Initialization
		private int mQuestionNumber;
		private bool _mWatchedVideo;
		private string _mItemName;
		
		public VideoOfferedTryingToBuy(int questionNumber, bool watchedVideo, string itemName)
		{
			mQuestionNumber = questionNumber;
			_mWatchedVideo = watchedVideo;
			_mItemName = itemName;
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				return string.Format(EVENT_NAME_FORMAT, mQuestionNumber);
			}
		}
		
		[EventParameter]
		public string WatchedVideo
		{
			get
			{
				return _mWatchedVideo.ToString();
			}
		}
		
		[EventParameter]
		public string ItemName
		{
			get
			{
				// Returned as given, so a null item name stays null.
				return _mItemName;
			}
		}
		#endregion
	}
}
