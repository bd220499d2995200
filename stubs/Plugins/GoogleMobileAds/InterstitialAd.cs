// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.InterstitialAd). There is no ad
// network behind it: a load finds no ad and fails on a later frame, unless a test's own call to
// GiveAd gives the network an ad to fill the next load with. A shown ad reports opened, then left
// application or closed, one event a frame.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private static AdNetwork sNetwork;

		/// <summary>
		/// Null while no ad is loaded; the value tells whether the player leaves the app from it.
		/// </summary>
		private bool? mLoadedAdLeavesApplication;

		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		private static AdNetwork Network
		{
			get
			{
				if (sNetwork == null)
				{
					GameObject networkObject = new GameObject("GoogleMobileAdsSdk");
					UnityEngine.Object.DontDestroyOnLoad(networkObject);
					sNetwork = networkObject.AddComponent<AdNetwork>();
				}
				return sNetwork;
			}
		}

		public bool IsLoaded()
		{
			return mLoadedAdLeavesApplication.HasValue;
		}

		public void LoadAd(AdRequest request)
		{
			bool? fill = Network.Fill;
			Network.Fill = null;
			Network.StartCoroutine(Report(() =>
			{
				if (fill.HasValue)
				{
					mLoadedAdLeavesApplication = fill;
				}
				else if (AdFailedToLoad != null)
				{
					AdFailedToLoad(this, new AdFailedToLoadEventArgs());
				}
			}));
		}

		/// <summary>
		/// Without a loaded ad nothing is shown and nothing is reported.
		/// </summary>
		public void Show()
		{
			if (IsLoaded())
			{
				bool leavesApplication = mLoadedAdLeavesApplication.Value;
				mLoadedAdLeavesApplication = null;
				Network.StartCoroutine(Report(
					() => Raise(AdOpened),
					() => Raise(leavesApplication ? AdLeftApplication : AdClosed)));
			}
		}

		/// <summary>
		/// For tests: the network fills the next load with one ad, closed or left for another app.
		/// </summary>
		public static void GiveAd(bool leavesApplication)
		{
			Network.Fill = leavesApplication;
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private static IEnumerator Report(params Action[] steps)
		{
			foreach (Action step in steps)
			{
				yield return null;
				step();
			}
		}

		/// <summary>
		/// What a test gave: null is no ad to fill a load with.
		/// </summary>
		private class AdNetwork : MonoBehaviour
		{
			public bool? Fill;
		}
	}
}
