/*
 * Gates rewarded video offers behind a cooldown that grows with each cancelled offer. Initialize
 * creates a persistent object whose Update advances a shared static timer, except while an ad
 * video plays, as signalled by AdsManager events. RegisterVideoOffer restarts the timer,
 * RegisterCancel lengthens the cooldown, and RegisterVideoWatch returns it to the initial value.
 * CanShow needs no-ads off, the saved permission flag set, video and internet available, and the
 * elapsed time to have reached the cooldown.
 */
using UnityEngine;

namespace peldador.MedievalToyWars
{
	public class VideoRewardManager : MonoBehaviour
	{
		private static uint _sCancelCount;
		private static uint CancelCount
		{
			get { return _sCancelCount; }
			set
			{
				_sCancelCount = value;
				//protection for increment if value == 0, so that if value == 0 or 1, sCooldown will be equal to 120f(the minimum value);
				uint increment = value <= 1 ? 0 : value - 1;
				// Example: a cancel count of 3 gives an increment of 2, so the cooldown is the
				// initial value plus twice the per-cancel step, clamped to the maximum.
				float cooldown = GameConstants.VIDEO_REWARD_INITIAL_COOLDOWN + GameConstants.VIDEO_REWARD_COOLDOWN_INCREMENT_PER_CANCEL * increment;
				sCooldown = Mathf.Clamp(cooldown, GameConstants.VIDEO_REWARD_INITIAL_COOLDOWN, GameConstants.VIDEO_REWARD_MAXIMUM_COOLDOWN);
			}
		}

		private static float sCooldown = GameConstants.VIDEO_REWARD_INITIAL_COOLDOWN;
		private static float sTime = 0f;
		private static bool sIsPaused = false;

		public static void Initialize()
		{
			// Each call adds another updater and another pair of subscriptions, which would make
			// the timer advance more than once per frame.
			GameObject interfaceObjects = new GameObject(typeof(VideoRewardManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(interfaceObjects);
			interfaceObjects.AddComponent<VideoRewardManager>();

			AdsManager.OnVideoStart += OnVideoStart;
			AdsManager.OnVideoFinish += OnVideoFinish;
		}

		public static bool CanShow()
		{
			bool isntBlockedAndInternet = !SaveManagerAdditions.HasNoAds() && SaveManagerAdditions.CanShowVideoReward()
				&& AdsManager.IsVideoAndInternetAvailable();

			return isntBlockedAndInternet ? sTime >= sCooldown : false;
		}

		public static void RegisterCancel()
		{	
			VideoRewardManager.CancelCount++;
		}

		public static void RegisterVideoOffer()
		{
			VideoRewardManager.sTime = 0;
		}

		public static void RegisterVideoWatch()
		{
			VideoRewardManager.CancelCount = 0;
		}

		public static void SetPause(bool isPaused)
		{
			sIsPaused = isPaused;
		}

		public static void SetCanShowVideoReward(bool canShowVideoReward)
		{
			// Writes only when the value differs from the saved one.
			if(SaveManagerAdditions.CanShowVideoReward() != canShowVideoReward)
				SaveManagerAdditions.SetCanShowVideoReward(canShowVideoReward);
		}

		private static void OnVideoStart()
		{
			VideoRewardManager.SetPause(true); 
		}

		private static void OnVideoFinish()
		{
			VideoRewardManager.SetPause(false);
		}

		private void Update()
		{
			if(!VideoRewardManager.sIsPaused)
			{
				// Time.deltaTime is scaled time, so the timer slows or stops along with
				// Time.timeScale.
				VideoRewardManager.sTime += Time.deltaTime;
			}
		}
	}
}
