/*
 * Describes the fixed-name analytics event for watching a video in the store, with one parameter
 * telling whether a video was available, sent as "True" or "False".
 */
using peldador.Analytics;
namespace peldador.MedievalToyWars.Analytics
{
	public class VideoWatchedOnTheStore : BaseParametrizedEvent
	{
		#region Constants
		private const string EVENT_NAME = "Video_WatchedOnStore";
		#endregion
		
		#region Initialization
		private bool _mHadVideoToWatch;
		
		public VideoWatchedOnTheStore(bool hadVideoToWatch)
		{
			_mHadVideoToWatch = hadVideoToWatch;
		}
		#endregion
		
		#region Properties
		public override string EventName
		{
			get
			{
				return EVENT_NAME;
			}
		}
		
		[EventParameter]
		public string HadVideoToWatch
		{
			get
			{
				return _mHadVideoToWatch.ToString();
			}
		}
		#endregion
	}
}
