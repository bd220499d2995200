using System;
using UnityEngine;

namespace peldador.AppLovin
{
	/// <summary>
	/// The AppLovin SDK reports by sending a string message to the object named in
	/// SetUnityAdListener; this component, on that object, turns each message into its event.
	/// </summary>
	public class AppLovinEventListener : MonoBehaviour
	{
		public event EventHandler<EventArgs> InterstitialDisplayed;
		public event EventHandler<EventArgs> InterstitialHidden;
		public event EventHandler<EventArgs> InterstitialFailedToLoad;
		public event EventHandler<EventArgs> VideoBegan;
		public event EventHandler<EventArgs> VideoStopped;
		public event EventHandler<EventArgs> RewardApproved;
		public event EventHandler<EventArgs> Clicked;

		/// <summary>
		/// Called by the SDK by name. A reward message carries its details after a '|', so it is
		/// matched by its start; unknown messages are ignored.
		/// </summary>
		private void onAppLovinEventReceived(string ev)
		{
			if (ev.Equals("DISPLAYEDINTER"))
			{
				Raise(InterstitialDisplayed);
			}
			else if (ev.Equals("HIDDENINTER"))
			{
				Raise(InterstitialHidden);
			}
			else if (ev.Equals("LOADINTERFAILED"))
			{
				Raise(InterstitialFailedToLoad);
			}
			else if (ev.Equals("VIDEOBEGAN"))
			{
				Raise(VideoBegan);
			}
			else if (ev.Equals("VIDEOSTOPPED"))
			{
				Raise(VideoStopped);
			}
			else if (ev.StartsWith("REWARDAPPROVEDINFO"))
			{
				Raise(RewardApproved);
			}
			else if (ev.Equals("CLICKED"))
			{
				Raise(Clicked);
			}
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
