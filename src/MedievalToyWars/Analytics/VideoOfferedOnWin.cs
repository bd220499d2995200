/*
 * Describes the analytics event for a video offered after a win, named by question number and
 * reporting whether the video was watched.
 */
using peldador.Analytics;
namespace peldador.MedievalToyWars.Analytics
{
	public class VideoOfferedOnWin : BaseParametrizedEvent
	{
		#region Constants
		private const string EVENT_NAME_FORMAT = "Video_OfferedOnWin_Question{0}";
		#endregion
		
		#region Initialization
		private int mQuestionNumber;
		private bool _mWatchedVideo;
		
		public VideoOfferedOnWin(int questionNumber, bool watchedVideo)
		{
			mQuestionNumber = questionNumber;
			_mWatchedVideo = watchedVideo;
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				// E.g. question 2 gives "Video_OfferedOnWin_Question2".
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
		#endregion
	}
}
