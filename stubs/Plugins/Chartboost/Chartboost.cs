// Stand-in for the Chartboost SDK (ChartboostSDK.Chartboost). There is no ad network behind it:
// it has no interstitial and no rewarded video to show, and showing an interstitial without one
// fails, unless a test's own call to GiveInterstitial or GiveRewardedVideo gives it an ad. A given
// ad is shown and reported one step a frame, as the SDK calls back on later frames.
using System;
using System.Collections;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
		private static Chartboost sInstance;

		/// <summary>
		/// What a test gave: null is no ad; the value tells whether the interstitial gets clicked
		/// or the video is watched to the end.
		/// </summary>
		private bool? mInterstitialClicked;
		private bool? mRewardedVideoWatched;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>
		/// The SDK object the game adds; the calls below work on the latest one.
		/// </summary>
		private static Chartboost Instance
		{
			get
			{
				if (sInstance == null)
				{
					new GameObject("ChartboostGameobject").AddComponent<Chartboost>();
				}
				return sInstance;
			}
		}

		private void Awake()
		{
			sInstance = this;
			DontDestroyOnLoad(gameObject);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return sInstance != null && sInstance.mInterstitialClicked.HasValue;
		}

		/// <summary>
		/// There is no network to fetch from, so nothing gets cached.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			if (hasInterstitial(location))
			{
				bool clicked = sInstance.mInterstitialClicked.Value;
				sInstance.mInterstitialClicked = null;
				sInstance.StartCoroutine(Report(
					() => Raise(didDisplayInterstitial, location),
					() =>
					{
						if (clicked)
						{
							Raise(didClickInterstitial, location);
						}
					},
					() => Raise(didDismissInterstitial, location)));
			}
			else
			{
				Instance.StartCoroutine(Report(() =>
				{
					if (didFailToLoadInterstitial != null)
					{
						didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
					}
				}));
			}
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return sInstance != null && sInstance.mRewardedVideoWatched.HasValue;
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
		}

		/// <summary>
		/// Without a video nothing is shown and nothing is reported.
		/// </summary>
		public static void showRewardedVideo(CBLocation location)
		{
			if (hasRewardedVideo(location))
			{
				bool watched = sInstance.mRewardedVideoWatched.Value;
				sInstance.mRewardedVideoWatched = null;
				sInstance.StartCoroutine(Report(
					() => Raise(didDisplayRewardedVideo, location),
					() =>
					{
						if (watched && didCompleteRewardedVideo != null)
						{
							didCompleteRewardedVideo(location, 0);
						}
					},
					() => Raise(didCloseRewardedVideo, location)));
			}
		}

		/// <summary>
		/// For tests: one interstitial to show, dismissed or clicked.
		/// </summary>
		public static void GiveInterstitial(bool clicked)
		{
			Instance.mInterstitialClicked = clicked;
		}

		/// <summary>
		/// For tests: one rewarded video to show, watched to the end or closed before it.
		/// </summary>
		public static void GiveRewardedVideo(bool watchedToEnd)
		{
			Instance.mRewardedVideoWatched = watchedToEnd;
		}

		private static void Raise(Action<CBLocation> handler, CBLocation location)
		{
			if (handler != null)
			{
				handler(location);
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
	}
}
