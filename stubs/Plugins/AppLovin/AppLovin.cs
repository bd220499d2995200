// Stand-in for the AppLovin SDK (the global AppLovin class). There is no ad network behind it:
// it has no interstitial and no rewarded video, and showing an interstitial without one reports a
// load failure, unless a test's own call to GiveInterstitial or GiveRewardedVideo gives it an ad.
// Like the SDK it reports by sending string messages to the listener object named in
// SetUnityAdListener, one message a frame.
using System;
using System.Collections;
using UnityEngine;

public static class AppLovin
{
	private const string LISTENER_METHOD_NAME = "onAppLovinEventReceived";

	private static string sListenerName;
	private static AdNetwork sNetwork;

	private static AdNetwork Network
	{
		get
		{
			if (sNetwork == null)
			{
				GameObject networkObject = new GameObject("AppLovinSdk");
				UnityEngine.Object.DontDestroyOnLoad(networkObject);
				sNetwork = networkObject.AddComponent<AdNetwork>();
			}
			return sNetwork;
		}
	}

	/// <summary>
	/// The key only identifies the app to the network, which is not reached here.
	/// </summary>
	public static void SetSdkKey(string sdkKey)
	{
	}

	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		sListenerName = gameObjectName;
	}

	public static bool HasPreloadedInterstitial()
	{
		return sNetwork != null && sNetwork.InterstitialClicked.HasValue;
	}

	/// <summary>
	/// There is no network to fetch from, so nothing gets preloaded.
	/// </summary>
	public static void PreloadInterstitial()
	{
	}

	public static void ShowInterstitial()
	{
		if (HasPreloadedInterstitial())
		{
			bool clicked = sNetwork.InterstitialClicked.Value;
			sNetwork.InterstitialClicked = null;
			sNetwork.StartCoroutine(Send("DISPLAYEDINTER", clicked ? "CLICKED" : null, "HIDDENINTER"));
		}
		else
		{
			Network.StartCoroutine(Send("LOADINTERFAILED"));
		}
	}

	public static bool IsIncentInterstitialReady()
	{
		return sNetwork != null && sNetwork.RewardedVideoWatched.HasValue;
	}

	public static void LoadRewardedInterstitial()
	{
	}

	/// <summary>
	/// Without a video nothing is shown and nothing is reported.
	/// </summary>
	public static void ShowRewardedInterstitial()
	{
		if (IsIncentInterstitialReady())
		{
			bool watched = sNetwork.RewardedVideoWatched.Value;
			sNetwork.RewardedVideoWatched = null;
			sNetwork.StartCoroutine(Send("VIDEOBEGAN", watched ? "REWARDAPPROVEDINFO" : null, "VIDEOSTOPPED"));
		}
	}

	/// <summary>
	/// For tests: one interstitial to show, hidden or clicked.
	/// </summary>
	public static void GiveInterstitial(bool clicked)
	{
		Network.InterstitialClicked = clicked;
	}

	/// <summary>
	/// For tests: one rewarded video to show, watched to the end or stopped before it.
	/// </summary>
	public static void GiveRewardedVideo(bool watchedToEnd)
	{
		Network.RewardedVideoWatched = watchedToEnd;
	}

	/// <summary>
	/// A null message is skipped but still takes its frame.
	/// </summary>
	private static IEnumerator Send(params string[] messages)
	{
		foreach (string message in messages)
		{
			yield return null;
			GameObject listener = sListenerName != null ? GameObject.Find(sListenerName) : null;
			if (message != null && listener != null)
			{
				listener.SendMessage(LISTENER_METHOD_NAME, message);
			}
		}
	}

	/// <summary>
	/// What a test gave: null is no ad; the value tells whether it gets clicked or watched to the
	/// end.
	/// </summary>
	private class AdNetwork : MonoBehaviour
	{
		public bool? InterstitialClicked;
		public bool? RewardedVideoWatched;
	}
}
