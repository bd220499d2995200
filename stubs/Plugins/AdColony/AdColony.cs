// Stand-in for the AdColony SDK (the global AdColony class). There is no ad network behind it:
// no V4VC (rewarded) video is available and ShowV4VC shows nothing, unless a test's own call to
// GiveV4VC gives it a video. A given video is played and reported one callback a frame.
using System.Collections;
using UnityEngine;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool ad_shown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	private static AdNetwork sNetwork;

	private static AdNetwork Network
	{
		get
		{
			if (sNetwork == null)
			{
				GameObject networkObject = new GameObject("AdColonySdk");
				UnityEngine.Object.DontDestroyOnLoad(networkObject);
				sNetwork = networkObject.AddComponent<AdNetwork>();
			}
			return sNetwork;
		}
	}

	/// <summary>
	/// The app and zone ids only identify the app to the network, which is not reached here.
	/// </summary>
	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
	}

	public static bool IsV4VCAvailable(string zone_id)
	{
		return sNetwork != null && sNetwork.VideoWatched.HasValue;
	}

	/// <summary>
	/// False when there is no video to show; nothing is reported then.
	/// </summary>
	public static bool ShowV4VC(bool popup_result, string zone_id = null)
	{
		if (!IsV4VCAvailable(zone_id))
		{
			return false;
		}
		bool watched = sNetwork.VideoWatched.Value;
		sNetwork.VideoWatched = null;
		sNetwork.StartCoroutine(Play(watched));
		return true;
	}

	/// <summary>
	/// For tests: one V4VC video to show, watched to the end or closed before it.
	/// </summary>
	public static void GiveV4VC(bool watchedToEnd)
	{
		Network.VideoWatched = watchedToEnd;
	}

	private static IEnumerator Play(bool watched)
	{
		yield return null;
		if (OnVideoStarted != null)
		{
			OnVideoStarted();
		}
		yield return null;
		if (OnV4VCResult != null)
		{
			OnV4VCResult(watched, string.Empty, 0);
		}
		yield return null;
		if (OnVideoFinished != null)
		{
			OnVideoFinished(true);
		}
	}

	/// <summary>
	/// What a test gave: null is no video; the value tells whether it is watched to the end.
	/// </summary>
	private class AdNetwork : MonoBehaviour
	{
		public bool? VideoWatched;
	}
}
