// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements.Advertisement). There is no ad
// network behind it: no zone is ever ready, unless a test's own call to GiveAd gives it a video.
// Show answers through the options' result callback on a later frame, never inside Show.
using System.Collections;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		private static AdNetwork sNetwork;

		private static AdNetwork Network
		{
			get
			{
				if (sNetwork == null)
				{
					GameObject networkObject = new GameObject("UnityAdsSdk");
					Object.DontDestroyOnLoad(networkObject);
					sNetwork = networkObject.AddComponent<AdNetwork>();
				}
				return sNetwork;
			}
		}

		/// <summary>
		/// The app id only identifies the app to the network, which is not reached here.
		/// </summary>
		public static void Initialize(string appId, bool testMode)
		{
		}

		public static bool isReady(string zoneId)
		{
			return sNetwork != null && sNetwork.Result.HasValue;
		}

		/// <summary>
		/// A zone that is not ready answers Failed.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (isReady(zoneId))
			{
				result = sNetwork.Result.Value;
				sNetwork.Result = null;
			}
			Network.StartCoroutine(Answer(options, result));
		}

		/// <summary>
		/// For tests: one video to show, which ends with the given result.
		/// </summary>
		public static void GiveAd(ShowResult result)
		{
			Network.Result = result;
		}

		private static IEnumerator Answer(ShowOptions options, ShowResult result)
		{
			yield return null;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}

		/// <summary>
		/// What a test gave: null is no video.
		/// </summary>
		private class AdNetwork : MonoBehaviour
		{
			public ShowResult? Result;
		}
	}
}
