/*
 * Exercises the store, in-app purchases and ads through the shared test helpers. Each test builds
 * a booted, online game in the constructor and restores the environment in Dispose. Tests tap
 * buttons named by the views' private fields, advance the engine by frames or seconds, and set the
 * stubbed billing store and ad networks with Pay, Own and GiveAd. They then assert on currencies,
 * skins, durable goods, popup texts and the ad checks' results.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using peldador.MedievalToyWars;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.Purchasing;
using peldador.Utils.LayerSystem;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;
using PoolManager = peldador.Utils.PoolManager;
using static MedievalToyWars.Tests.TestGame;

namespace MedievalToyWars.Tests
{
	/// <summary>
	/// The store, in-app purchases and ads, each test on a freshly booted game that is online;
	/// the billing store is unpaid and the ad networks have no ad unless the test says otherwise.
	/// </summary>
	public class StoreAdsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test starts on its own save folder
		/// with reset statics and a fresh boot.
		/// </summary>
		public StoreAdsTests()
		{
			Start(online: true);
		}

		/// <summary>
		/// Runs after each test: it points the data path back at the run's folder and goes offline.
		/// </summary>
		public void Dispose()
		{
			End();
		}

		#region Store

		[Fact]
		public void StoreOpensOnTheAskedTabWithEveryCardFromTheDatabases()
		{
			StoreView store = OpenStore(StoreTabs.Hats);

			HatCard[] hats = store.GetComponentsInChildren<HatCard>(true);
			// Both sides are sorted, so the order of the cards doesn't matter. A missing or
			// duplicated hat makes the lists differ.
			Assert.Equal(StoreConfiguration.HATS_ITEMS.Keys.OrderBy(a => a), hats.Select(card => card.StoreItem.Alias).OrderBy(a => a));
			Assert.Equal(StoreConfiguration.CANNONS_ITEMS.Count, store.GetComponentsInChildren<CannonCard>(true).Length);
			Assert.Equal(3, store.GetComponentsInChildren<ChapterCard>(true).Length);
			// The video providers are in, so the free gems card is listed with the four packs.
			Assert.Equal(5, store.GetComponentsInChildren<GemOfferCard>(true).Length);
			// Hats was the asked tab, so the hat cards are active while the gem cards, found only
			// because inactive children are included, stay hidden.
			Assert.All(hats, card => Assert.True(card.gameObject.activeInHierarchy));
			Assert.All(store.GetComponentsInChildren<GemOfferCard>(true), card => Assert.False(card.gameObject.activeInHierarchy));
		}

		[Fact]
		public void BuyingAHatWithGemsAsksThenTakesTheGemsUnlocksAndEquipsIt()
		{
			// First throws if no hat has a diamond price, so the test depends on the database
			// holding at least one.
			BuyableHatStoreItem hat = StoreConfiguration.HATS_ITEMS.Values.OfType<BuyableHatStoreItem>().First(item => item.StoreAlias.HasPriceInDiamonds());
			float price = hat.StoreAlias.GetPriceInDiamonds().Amount;
			// Five over the price, so exactly 5 remain after buying; a price of 30 gives 35, then
			// 5.
			SetDiamonds(price + 5);
			StoreView store = OpenStore(StoreTabs.Hats);

			HatCard card = HatCard(store, hat);
			Tap(card, "_buyWithGemsButton");
			// The tap only opens the confirmation popup; nothing is unlocked until it is answered.
			Assert.False(SkinCentral.IsHatAvailable(hat.Alias));
			TapPopupButton(TopLayer<PopupView>(), 1);
			// The purchase completes within these two frames.
			EngineHost.RunFrames(2);

			Assert.Equal(5f, CurrencyManager.Instance.GetValue(DIAMONDS));
			Assert.True(SkinCentral.IsHatAvailable(hat.Alias));
			Assert.Equal(hat.Alias, SkinCentral.GetActualHat());
			Assert.Equal(SkinCardMode.Equipped, card.Mode);

			// The hat worn before is equipped again by its card.
			Tap(store.GetComponentsInChildren<HatCard>().Single(c => c.Mode == SkinCardMode.Unlocked), "_equipButton");
			Assert.NotEqual(hat.Alias, SkinCentral.GetActualHat());
			Assert.Equal(SkinCardMode.Unlocked, card.Mode);
		}

		[Fact]
		public void WithTooFewGemsTheStoreOffersAVideoWhenOneIsReadyElseTheGemsTab()
		{
			BuyableHatStoreItem hat = StoreConfiguration.HATS_ITEMS.Values.OfType<BuyableHatStoreItem>().First(item => item.StoreAlias.HasPriceInDiamonds());
			SetDiamonds(0);

			// Outside the store, with no video, the gems tab is offered.
			ShoppingManagerExtensions.TryBuyItWithDiamonds(null, hat.StoreAlias, true, true, () => { }, () => { });
			Assert.Equal(Text("INSUFICIENT_GEMS_OFFERING_TEXT"), TopLayer<PopupView>().Text);
			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunSeconds(1);
			// The popup's yes button opened the store, which has appeared after a second.
			StoreView store = Object.FindObjectOfType<StoreView>();
			// All gem cards active means the store opened on the gems tab.
			Assert.All(store.GetComponentsInChildren<GemOfferCard>(true), card => Assert.True(card.gameObject.activeInHierarchy));

			// In the store, with no video: only the insufficient gems message.
			Tap(store, "_hatsTabButton");
			Tap(HatCard(store, hat), "_buyWithGemsButton");
			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunFrames(2);
			Assert.Equal(Text("INSUFICIENT_GEMS_TEXT"), TopLayer<PopupView>().Text);

			// From here a video is ready, so the same failing purchase shows a video offer instead
			// of the plain message.
			Advertisement.GiveAd(ShowResult.Finished);
			Tap(TopLayer<PopupView>(), "_closeButton");
			Tap(HatCard(store, hat), "_buyWithGemsButton");
			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunFrames(2);
			Tap(TopLayer<VideoOfferView>(), "_closeButton");
			// Closing the offer destroys it and buys nothing.
			Assert.Null(Object.FindObjectOfType<VideoOfferView>());
			Assert.False(SkinCentral.IsHatAvailable(hat.Alias));
		}

		[Fact]
		public void BuyingChapterOneWithGemsUnlocksItsGate()
		{
			UnlockCampaignGood campaign = ShoppingManager.SearchBuyableGood<UnlockCampaignGood>("Campaign01");
			float price = "Campaign01".GetPriceInDiamonds().Amount;
			// Exactly the price, so the balance ends at 0.
			SetDiamonds(price);
			StoreView store = OpenStore(StoreTabs.Chapters);

			// Only one chapter card carries a buyable item; the others have none.
			Tap(store.GetComponentsInChildren<ChapterCard>().Single(card => card.BuyableStoreItem != null), "_buyWithGemsButton");
			TapPopupButton(TopLayer<PopupView>(), 1);
			EngineHost.RunFrames(2);

			Assert.True(ShoppingManager.IsDurableGoodBuyed(campaign));
			Assert.Equal(0f, CurrencyManager.Instance.GetValue(DIAMONDS));
			// First with inactive children included, since the card may be hidden once it stops
			// selling.
			Assert.False(store.GetComponentsInChildren<ChapterCard>(true).First(card => card.BuyableStoreItem != null).IsSelling);
		}

		[Fact]
		public void InAppPurchasesFailUnpaidAndGrantOnlyWhenTheBillingStoreIsSetToPay()
		{
			CoinPackGood pile = ShoppingManager.SearchBuyableGood<CoinPackGood>("PileOfGems");
			UnlockCampaignGood campaign = ShoppingManager.SearchBuyableGood<UnlockCampaignGood>("Campaign01");
			// Baseline balance; the failed purchase must leave it unchanged.
			float diamonds = CurrencyManager.Instance.GetValue(pile.Currency);
			StoreView store = OpenStore(StoreTabs.Gems);

			GemOfferCard pileCard = store.GetComponentsInChildren<GemOfferCard>().Single(card => card.StoreItem.Alias == "PileOfGems");
			Tap(pileCard, "_buyButton");
			// The buying text shows at once; the result arrives two frames later.
			Assert.Equal(Text("BUYING_TEXT"), TopLayer<PopupView>().Text);
			EngineHost.RunFrames(2);
			Assert.Equal(Text("PURCHASE_FAILED_TEXT"), TopLayer<PopupView>().Text);
			Assert.Equal(diamonds, CurrencyManager.Instance.GetValue(pile.Currency));
			Assert.False(SaveManagerAdditions.HasMadeInApp());

			// The billing store is told to pay this item at this price. The failure popup is
			// closed next so the store's buttons are on top again.
			Unibiller.Pay("Campaign01", 1.99m, "USD", "$1.99");
			Tap(TopLayer<PopupView>(), "_closeButton");
			Tap(store, "_chaptersTabButton");
			Tap(store.GetComponentsInChildren<ChapterCard>().Single(card => card.BuyableStoreItem != null), "_buyWithWorldCurrencyButton");
			EngineHost.RunFrames(2);
			Assert.True(ShoppingManager.IsDurableGoodBuyed(campaign));
			Assert.Equal(Text("PURCHASE_SUCCESSFULLY_TEXT"), TopLayer<PopupView>().Text);

			Unibiller.Pay("PileOfGems", 0.99m, "USD", "$0.99");
			Tap(TopLayer<PopupView>(), "_closeButton");
			Tap(store, "_gemsTabButton");
			Tap(pileCard, "_buyButton");
			EngineHost.RunFrames(2);
			// Only the paid pack adds its quantity.
			Assert.Equal(diamonds + pile.Quantity, CurrencyManager.Instance.GetValue(pile.Currency));
			Assert.True(SaveManagerAdditions.HasMadeInApp());
			// Any successful in-app purchase also sets the no-ads flag, as asserted here.
			Assert.True(SaveManagerAdditions.HasNoAds());
			// The reward's diamonds begin to fly to its counter.
			DiamondRewardView reward = TopLayer<DiamondRewardView>();
			Tap(reward, "_collectButton");
			// The collect button hides as soon as it is tapped.
			Assert.False(GetField<GameObject>(reward, "_collectButton").activeSelf);
		}

		[Fact]
		public void RestoreRegrantsOnlyWhatTheBillingStoreReportsOwned()
		{
			UnlockCampaignGood campaign = ShoppingManager.SearchBuyableGood<UnlockCampaignGood>("Campaign01");

			InternalPurchaseManager.BeginRestoringAllPurchases();
			// The state switches to Restoring synchronously; the outcome needs two more frames.
			Assert.Equal(PurchaseManager.PurchaseStates.Restoring, PurchaseManager.CurrentState);
			EngineHost.RunFrames(2);
			Assert.Equal(Text("PURCHASE_FAILED_RESTORED"), TopLayer<PopupView>().Text);
			Assert.False(ShoppingManager.IsDurableGoodBuyed(campaign));

			// Marks the campaign owned in the billing store, so the next restore has something to
			// grant.
			Unibiller.Own("Campaign01");
			InternalPurchaseManager.BeginRestoringAllPurchases();
			EngineHost.RunFrames(2);
			// A restored item is granted without the purchase's own success text.
			Assert.Equal(Text("PURCHASE_SUCCESSFULLY_RESTORED"), TopLayer<PopupView>().Text);
			Assert.True(ShoppingManager.IsDurableGoodBuyed(campaign));
			// After restoring, the manager returns to Idle.
			Assert.Equal(PurchaseManager.PurchaseStates.Idle, PurchaseManager.CurrentState);
		}

		[Fact]
		public void OfflineThereIsNoPriceAndAPurchaseDoesNotStart()
		{
			// An item has no price until the billing store is given one.
			Assert.Null(InternalPurchaseManager.GetLocalizedItemPrice("PileOfGems"));
			Unibiller.Pay("PileOfGems", 0.99m, "USD", "$0.99");
			Assert.Equal("$0.99", InternalPurchaseManager.GetLocalizedItemPrice("PileOfGems"));
			Assert.Equal((decimal?)0.99m, InternalPurchaseManager.GetItemPrice("PileOfGems"));

			SetOnline(false);
			// Going offline hides the price even though the store knows it.
			Assert.Null(InternalPurchaseManager.GetLocalizedItemPrice("PileOfGems"));
			float diamonds = CurrencyManager.Instance.GetValue(DIAMONDS);
			InternalPurchaseManager.BeginPurchasing("PileOfGems");
			Assert.Equal(Text("CONNECTION_ERROR_TEXT"), TopLayer<PopupView>().Text);
			// Offline, the purchase never starts: the error shows at once and the state stays
			// Idle.
			Assert.Equal(PurchaseManager.PurchaseStates.Idle, PurchaseManager.CurrentState);
			EngineHost.RunFrames(2);
			Assert.Equal(diamonds, CurrencyManager.Instance.GetValue(DIAMONDS));
		}

		#endregion

		#region Ads

		[Fact]
		public void AskingForAVideoWithNoneAvailableShowsTheNoVideoText()
		{
			// Online with no ad given, the call fails and explains why.
			Assert.False(AdsManager.TryShowVideo());
			Assert.Equal(Text("NO_VIDEO_AVAILABLE_TEXT"), TopLayer<PopupView>().Text);

			SetOnline(false);
			// Even with an ad ready, being offline yields the connection error instead.
			Advertisement.GiveAd(ShowResult.Finished);
			Assert.False(AdsManager.TryShowVideo());
			Assert.Equal(Text("CONNECTION_ERROR_TEXT"), TopLayer<PopupView>().Text);
		}

		[Fact]
		public void WatchingAGivenVideoToTheEndGrantsFreeGemsWithSoundMutedMeanwhile()
		{
			CoinPackGood freeGems = ShoppingManager.SearchBuyableGood<CoinPackGood>("FreeGems");
			SoundController.Mute(false);
			float diamonds = CurrencyManager.Instance.GetValue(freeGems.Currency);
			int videos = ValuesAccountant.GetTotalVideosEverWatched();

			// A skipped video still counts as shown; sound is muted while it plays and restored
			// two frames later, with no gems granted.
			Advertisement.GiveAd(ShowResult.Skipped);
			Assert.True(AdsManager.TryShowVideo());
			Assert.True(SoundController.IsMuted());
			EngineHost.RunFrames(2);
			Assert.False(SoundController.IsMuted());
			Assert.Equal(diamonds, CurrencyManager.Instance.GetValue(freeGems.Currency));

			// Only a finished video grants the pack and counts toward the total watched.
			Advertisement.GiveAd(ShowResult.Finished);
			Assert.True(AdsManager.TryShowVideo());
			EngineHost.RunFrames(2);
			Assert.Equal(diamonds + freeGems.Quantity, CurrencyManager.Instance.GetValue(freeGems.Currency));
			Assert.Equal(videos + 1, ValuesAccountant.GetTotalVideosEverWatched());
		}

		[Fact]
		public void TheMapMessageShowsAGivenInterstitialAndTheCooldownThenHolds()
		{
			InterstitialAd.GiveAd(false);
			// A fresh boot starts in the interstitial cooldown; 61 seconds is past it, as the next
			// test shows.
			EngineHost.RunSeconds(61);
			ShowInterstitialMessage message = new ShowInterstitialMessage();
			Assert.True(message.NeedsToDeliver);

			bool hungUp = false;
			// Deliver takes the callback run once the ad is over.
			Assert.True(message.Deliver(() => hungUp = true));
			EngineHost.RunFrames(1);
			// The ad is on screen: game time stands still.
			Assert.Equal(0f, Time.timeScale);
			EngineHost.RunFrames(2);

			Assert.True(hungUp);
			Assert.Equal(1f, Time.timeScale);
			// Showing the ad restarted the cooldown, so the message no longer needs delivering.
			Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
			Assert.False(message.NeedsToDeliver);
		}

		[Fact]
		public void InterstitialChecksGoNoAdsThenInternetThenCooldownThenCache()
		{
			Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
			EngineHost.RunSeconds(61);
			// Past the cooldown, the only remaining failure is the empty cache, and the show call
			// fails.
			Assert.Equal(InterstitialVerificationResult.NoInterstitialCached, AdsManager.IsInterstitialAndInternetAvailable());
			Assert.False(AdsManager.TryShowInterstitial(InterstitialScenario.Map, null));

			SetOnline(false);
			// Each step adds one failing condition and the result changes to it: internet is
			// checked before the cache, and no-ads before internet.
			Assert.Equal(InterstitialVerificationResult.NoInternetConnection, AdsManager.IsInterstitialAndInternetAvailable());

			SaveManagerAdditions.SetHasNoAds(true);
			Assert.Equal(InterstitialVerificationResult.HasNoAdsPurchased, AdsManager.IsInterstitialAndInternetAvailable());
		}

		[Fact]
		public void ALostLevelAsksForAnInterstitialOnlyOnceItsRetriesReachFour()
		{
			LevelIdentification level = new LevelIdentification(0, 0, 0);
			InterstitialAd.GiveAd(false);
			EngineHost.RunSeconds(61);
			// Three retries leave the count below four, so the lost view that follows doesn't ask
			// for an ad and one can still show.
			for (int i = 0; i < 3; i++)
			{
				RetryCounters.CountOnLevelRetry(level);
			}

			LevelEndedView lost = ShowLostLevel(level);
			EngineHost.RunSeconds(5);
			Assert.Equal(InterstitialVerificationResult.CanShow, AdsManager.IsInterstitialAndInternetAvailable());

			// The fourth retry, as the view's retry button counts it.
			LayerManager.Instance.RemoveLayer(lost.gameObject, false, false);
			// The view is taken off the layers and destroyed before the fourth retry, so a second
			// view can be put on top.
			lost.GetComponent<BaseObjectDestroyMethod>().Destroy();
			RetryCounters.CountOnLevelRetry(level);
			ShowLostLevel(level);
			EngineHost.RunSeconds(5);
			// InCooldown here means the lost view showed the interstitial and restarted the
			// cooldown.
			Assert.Equal(InterstitialVerificationResult.InCooldown, AdsManager.IsInterstitialAndInternetAvailable());
		}

		[Fact]
		public void AVideoRewardIsOfferedOnlyPastACooldownThatCancelsStretch()
		{
			SaveManagerAdditions.SetHasNoAds(false);
			VideoRewardManager.SetCanShowVideoReward(true);
			VideoRewardManager.SetPause(false);
			VideoRewardManager.RegisterVideoWatch();
			VideoRewardManager.RegisterVideoOffer();
			EngineHost.RunSeconds(121);
			// The 120-second cooldown has passed, but no video is ready, so nothing is offered.
			Assert.False(VideoRewardManager.CanShow());

			Advertisement.GiveAd(ShowResult.Finished);
			Assert.True(VideoRewardManager.CanShow());

			// Two cancels stretch the cooldown to 180 s from the last offer.
			VideoRewardManager.RegisterVideoOffer();
			VideoRewardManager.RegisterCancel();
			VideoRewardManager.RegisterCancel();
			// 121 seconds is short of 180, so nothing is offered; 60 more makes 181.
			EngineHost.RunSeconds(121);
			Assert.False(VideoRewardManager.CanShow());
			EngineHost.RunSeconds(60);
			Assert.True(VideoRewardManager.CanShow());

			SaveManagerAdditions.SetHasNoAds(true);
			// Having no ads overrides everything else.
			Assert.False(VideoRewardManager.CanShow());
		}

		#endregion

		#region Helpers

		private static StoreView OpenStore(StoreTabs tab)
		{
			// The store opens as if from the map's cart button, and needs a second to appear.
			StoreView.BeginShowing(new StoreDatapack(tab, OpenStoreIntent.FromMapCartButton));
			EngineHost.RunSeconds(1);
			return Object.FindObjectOfType<StoreView>();
		}

		private static HatCard HatCard(StoreView store, BuyableHatStoreItem hat)
		{
			// Only active cards are searched, so the hats tab must be open; Single fails unless
			// exactly one card matches.
			return store.GetComponentsInChildren<HatCard>().Single(card => card.StoreItem.Alias == hat.Alias);
		}

		private static LevelEndedView ShowLostLevel(LevelIdentification level)
		{
			// The view comes from the pool and is layered with a datapack whose first argument is
			// false. A caller must remove and destroy it before showing another.
			LevelEndedView view = PoolManager.Instance.PopWithoutPoolElement<LevelEndedView>();
			LayerManager.Instance.AddLayerOnTop(view.gameObject, true, new LevelEndedDatapack(false, null, level, null));
			return view;
		}

		#endregion
	}
}
