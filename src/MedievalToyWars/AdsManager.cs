/*
 * Wraps the ad mediator singleton for the game. Initialize registers the providers and hands the
 * mediator three private callbacks, so video start, finish and result flow back into this class.
 * While a video runs, the class mutes sound it found unmuted and shows a waiting popup, keeping
 * both in static fields until finish or result undoes them. TryShowVideo and TryShowInterstitial
 * check internet and availability first, explain a refusal with a popup or an analytics event, and
 * report whether a show was started.
 */
using System;
using System.Collections.Generic;
using peldador.Ads;
using peldador.Admob;
using peldador.Adcolony;
using peldador.UnityAds;
using peldador.Chartboost;
using peldador.AppLovin;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	static public class AdsManager
	{
		/// <summary>
		/// Set only when VideoStarted did the muting itself, so VideoFinished unmutes in just that
		/// case and leaves a mute the player chose alone.
		/// </summary>
		private static bool sForcedMute;
		/// <summary>
		/// Waiting popup shown during a video, or null when none is open; the null state lets
		/// CloseVideoLoadingPopup be called more than once without harm.
		/// </summary>
		private static GameObject sLoadingLayerForVideos = null;

		/// <summary>
		/// OnVideoStart is raised from VideoStarted after the popup is shown, and OnVideoFinish
		/// from VideoFinished after the popup is closed.
		/// </summary>
		public static event Action OnVideoStart;
		public static event Action OnVideoFinish;

		public static void Initialize ()
		{
			// The interstitial cooldown goes to the mediator together with the providers.
			AdsMediator.Instance.Init (
				new List<IAdProvider> 
				{
					new ChartboostProvider(),
					new AppLovinProvider( "YOUR_APPLOVIN_SDK_KEY" ),
					new AdMobProvider( "YOUR_ADMOB_AD_UNIT_ID" ),
					new AdColonyProvider( string.Empty, "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID" }),
					new UnityAdsProvider( "YOUR_UNITYADS_GAME_ID", "rewardedVideoZone", false )
				},
				GameConstants.INTERSTITIAL_COOLDOWN
			);
			AdsMediator.Instance.SetVideoActions (VideoStarted, VideoFinished, OnVideoSuccess);
		}
		
		private static void VideoStarted ()
		{
			//If sound is on, we need to mute it while the video is running
			if (!SoundController.IsMuted ()) {
				SoundController.Mute (true);
				sForcedMute = true;
			}

			sLoadingLayerForVideos = ViewLoader.Instance.LoadView (ViewsNames.PopupView) as GameObject;
			PopupView popup = sLoadingLayerForVideos.GetComponent<PopupView> ();
			popup.SetCloseButtonTimeout (GameConstants.DEFAULT_TIMEOUT);
			LayerManager.Instance.AddLayerOnTop(sLoadingLayerForVideos, true, new PopupDatapack(PopupType.Waiting, PopupSizes.Tiny,
			                                                                                    Utils.LocalizationManager.GetText("INTERFACE", "LOADING_VIDEO_TEXT")));

			if (OnVideoStart != null)
				OnVideoStart();
		}
		
		private static void VideoFinished ()
		{
			if (sForcedMute) {
				SoundController.Mute (false);
				sForcedMute = false;
			}
			
			CloseVideoLoadingPopup();
			if (OnVideoFinish != null)
				OnVideoFinish();
		}
		
		private static void OnVideoSuccess (bool success)
		{
			// Closed here as well as in VideoFinished; the null check in CloseVideoLoadingPopup
			// turns whichever call comes second into a no-op.
			CloseVideoLoadingPopup();

			//gives the player free gems, only if the video has actually finished.
			if (success) 
			{
				// The reward goes through the shop as a use of the free-gems package, and the
				// lifetime video counter, which the analytics events later read, grows by one.
				ShoppingManager.Use (ShopPackages.FreeGems.ToString (), false);
				ValuesAccountant.IncrementTotalVideosEverWatched(1);
			}
		}

		private static void CloseVideoLoadingPopup()
		{
			if (sLoadingLayerForVideos != null)
			{
				LayerManager.Instance.RemoveLayer(sLoadingLayerForVideos);
				sLoadingLayerForVideos = null;
			}
		}
		
		private static bool IsInternetAvailable ()
		{
			// Any reachability other than NotReachable counts as online, even though no server has
			// answered yet.
			return (Application.internetReachability != NetworkReachability.NotReachable);
		}
		
		/// <summary>
		/// Returns true only when a video was handed to the mediator; each false path has already
		/// shown a message popup, one for no video available and one for no connection.
		/// </summary>
		public static bool TryShowVideo ()
		{
			if (IsInternetAvailable ()) {
				
				if (AdsMediator.Instance.IsVideoAvailable ())
				{
					AdsMediator.Instance.ShowVideo ();
					return true;
				}
				else
				{
					GameObject popUpLayer = ViewLoader.Instance.LoadView (ViewsNames.PopupView);
					LayerManager.Instance.AddLayerOnTop (popUpLayer, true, new PopupDatapack (popupType: PopupType.SimpleMessage,
					                                                                           width: 350,
					                                                                           text: Utils.LocalizationManager.GetText ("INTERFACE", "NO_VIDEO_AVAILABLE_TEXT")));
				}
			}
			else
			{
				GameObject popUpLayer = ViewLoader.Instance.LoadView (ViewsNames.PopupView);
				LayerManager.Instance.AddLayerOnTop (popUpLayer, true, new PopupDatapack (popupType: PopupType.SimpleMessage,
				                                                                               width: 350,
				                                                                               text: Utils.LocalizationManager.GetText ("INTERFACE", "CONNECTION_ERROR_TEXT")));
			}
			return false;
		}
		
		/// <summary>
		/// Tries to show an ad in fullscreen, if there's internet, an interstitial is supported and we have one 
		/// cached and ready to show, it'll happen.
		///
		/// When this ad is clicked or closed, an optional callback can be called with the InterstitialResult and the provider type.
		/// </summary>
		/// <returns><c>true</c>, if show an interstitial was tryed, <c>false</c> otherwise.</returns>
		public static bool TryShowInterstitial (InterstitialScenario scenario, InterstitialResultHandler callback)
		{
			InterstitialVerificationResult canShowResult = IsInterstitialAndInternetAvailable ();
			if (canShowResult == InterstitialVerificationResult.CanShow) 
			{
				// The mini loading view stays up until the mediator's callback fires, and it is
				// removed before the result is examined.
				MiniLoadingView.Show();
				AdsMediator.Instance.ShowInterstitial((InterstitialResult result, Type provider) => 
				{
					MiniLoadingView.Remove();

					if (result.Success)
					{
						AnalyticsController.LogEventWithParameters (new TimeToShowInterstitial (provider.Name));
						AnalyticsController.LogEventWithParameters (new ShowedInterstitial (scenario: scenario, clicked: result.Clicked));
					}
					else
					{
						AnalyticsController.LogEventWithParameters (new TimeToShowInterstitial());
					}
					
					if (callback != null)
						callback (result, provider);
				});
				return true;
			}
			// Any refusal still logs a TimeToShowInterstitial event without a provider, the same
			// as a failed show, so every attempt reaches the metric.
			AnalyticsController.LogEventWithParameters (new TimeToShowInterstitial());
			return false;
		}

		public static bool SupportsVideo()
		{
			return AdsMediator.Instance.HasVideoProviders;
		}

		public static bool SupportsInterstitial()
		{
			return AdsMediator.Instance.HasInterstitialProviders;
		}
		
		public static bool IsVideoAndInternetAvailable()
		{
			return IsInternetAvailable () && AdsMediator.Instance.IsVideoAvailable ();
		}
		
		/// <summary>
		/// Checks run in a fixed order and the first one that fails names the result: no provider
		/// support, no-ads purchased, no internet, cooldown, then nothing cached. For example,
		/// offline with no-ads bought returns HasNoAdsPurchased, not NoInternetConnection.
		/// </summary>
		public static InterstitialVerificationResult IsInterstitialAndInternetAvailable ()
		{
			if (!SupportsInterstitial ())
				return InterstitialVerificationResult.DoesNotSupportInterstitials;
			if (SaveManagerAdditions.HasNoAds ())
				return InterstitialVerificationResult.HasNoAdsPurchased;
			if (IsInternetAvailable ())
			{
				// A mediator that is not ready is reported as being in cooldown; only a ready
				// mediator has its cache checked.
				if (AdsMediator.Instance.ReadyToShowInterstitial)
				{
					if (AdsMediator.Instance.IsInterstitialAvailable ())
						return InterstitialVerificationResult.CanShow;
					else
						return InterstitialVerificationResult.NoInterstitialCached;
				}
				return InterstitialVerificationResult.InCooldown;
			}
			return InterstitialVerificationResult.NoInternetConnection;
		}
	}
}
