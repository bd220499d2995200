/*
 * Runs the in-game store screen, with four tabs of purchasable cards: chapters, gem offers, hats
 * and cannons. BeginShowing loads the view on the next frame and pushes it as a layer with a
 * StoreDatapack. OnDataPackReceived then builds every card into horizontal rows, selects a tab,
 * scrolls to an optional focused item and logs an analytics event. OnStart aligns this layer's
 * currency counters with counters on other layers, freezes automatic diamond counter updates and
 * pauses physics, so diamond purchases refresh the counters by hand. OnDestroy undoes the
 * subscription, the pause and the counter freeze, then raises OnCloseStore.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Finance.Shopping.Consumables;
using peldador.MedievalToyWars.Finance.Shopping.Durables;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(3)]
    public class StoreView : IInputReceivable
    {
        /// <summary>
        /// Each card list holds the cards built in PresentItems. The lists are searched to find a
        /// focus target, refreshed after an equip, and emptied of their cards in
        /// OnBeforeLayerDestroyed.
        /// </summary>
        private List<ChapterCard> mChapterCards = new List<ChapterCard>();
        private List<GemOfferCard> mGemCards = new List<GemOfferCard>();
        private List<HatCard> mHatCards = new List<HatCard>();
        private List<CannonCard> mCannonCards = new List<CannonCard>();

        /// <summary>
        /// Stays null until SelectTab first runs. OnDataPackReceived reads .Value only after
        /// calling SelectTab, so it is set by then.
        /// </summary>
        private StoreTabs? mSelectedTab;
        /// <summary>
        /// Created in PlaceCurrencyCounters, which OnStart calls. ChangeCurrencyCounterUpdateStatus
        /// and UpdateCurrencyCounters iterate this list, so they depend on OnStart having run
        /// first.
        /// </summary>
        private List<CurrencyCounter> mDiamondCurrencyCounters;
        private Vector2? mCardPositionToFocus;

        #region Serialized Fields
        [SerializeField]
        private GameObject _closeButton;
        [SerializeField]
        private StoreTab _gemsTabButton, _chaptersTabButton, _hatsTabButton, _cannonsTabButton;
        [SerializeField]
        private ScrollingArea _gemsArea, _chaptersArea, _hatsArea, _cannonArea;
        [SerializeField]
        private Transform _minScrollPosition;
        #endregion

        #region Events
        /// <summary>
        /// Static event, raised at the end of OnDestroy after physics has resumed and automatic
        /// counter updates are back on.
        /// </summary>
        public static event Action OnCloseStore;
        #endregion

        /// <summary>
        /// Each button is registered by its GameObject name with an empty first handler and the
        /// real action in the second. The buy subscription made here is removed in OnDestroy,
        /// because the static event would otherwise keep calling into this view.
        /// </summary>
        void Awake()
        {
            RegisterButtonAction(_closeButton.name,
                delegate(GameObject gameObject) { },
                delegate(GameObject gameObject) { Close(); }
            );

            RegisterButtonAction(_gemsTabButton.name,
                delegate(GameObject gameObject) { },
                delegate(GameObject gameObject) { SelectTab(StoreTabs.Gems); }
            );

            RegisterButtonAction(_chaptersTabButton.name,
                delegate(GameObject gameObject) { },
                delegate(GameObject gameObject) { SelectTab(StoreTabs.Chapters); }
            );

            RegisterButtonAction(_hatsTabButton.name,
                delegate(GameObject gameObject) { },
                delegate(GameObject gameObject) { SelectTab(StoreTabs.Hats); }
            );

            RegisterButtonAction(_cannonsTabButton.name,
                delegate(GameObject gameObject) { },
                delegate(GameObject gameObject) { SelectTab(StoreTabs.Cannons); }
            );

            ShoppingManager.OnBuyAndBeforeUse += ShoppingManagerOnBuy;
        }

        /// <summary>
        /// Only diamond purchases refresh the counters. Automatic updating of diamond counters is
        /// switched off while the store is open, so without this call the shown balance would go
        /// stale.
        /// </summary>
        private void ShoppingManagerOnBuy(string alias, string currency)
        {
            if (currency.GetCurrency() == TypeOfCurrencies.Diamonds)
            {
                UpdateCurrencyCounters();
            }
        }

        /// <summary>
        /// The sound and the lower-volume lock are paired. Adding the layer plays the store sound
        /// with true and takes a lock, and removing it plays with false and releases the lock, so
        /// each add must be matched by one remove.
        /// </summary>
        public override void OnLayerEffectStarted(bool removing)
        {
            SoundController.PlayStoreSound(!removing);
            if (removing)
            {
                SoundController.RemoveLowerVolumeLock();
            }
            else
            {
                SoundController.AddLowerVolumeLock();
            }
        }

        private void Close()
        {
            // The close button and the Escape key both end up here.
            LayerManager.Instance.RemoveLayer(gameObject, false, true);
        }

        /// <summary>
        /// Moves this layer's counters onto the positions of counters on other layers. Example:
        /// this layer has a Diamonds counter at (10,5,2) and another layer has one at (40,80,0), so
        /// ours moves to (40,80,2). A currency that only this layer has keeps its x and z and takes
        /// y from another layer's counter, so it lines up in the same row.
        /// </summary>
        private void PlaceCurrencyCounters()
        {
            // The list is rebuilt on each call and gathers diamond counters scene-wide, including
            // this layer's own counter.
            mDiamondCurrencyCounters = new List<CurrencyCounter>();

            Dictionary<TypeOfCurrencies, CurrencyCounter> currenciesOfThisLayer = new Dictionary<TypeOfCurrencies, CurrencyCounter>();
            foreach (CurrencyCounter currencyCounter in GetComponentsInChildren<CurrencyCounter>())
            {
                currenciesOfThisLayer.Add(currencyCounter.Currency, currencyCounter);
            }

            Dictionary<TypeOfCurrencies, CurrencyCounter> currenciesNotOfCurrentLayer = new Dictionary<TypeOfCurrencies, CurrencyCounter>();
            foreach (CurrencyCounter currencyCounter in FindObjectsOfType<CurrencyCounter>())
            {
                TypeOfCurrencies typeOfCurrency = currencyCounter.Currency;
                if (typeOfCurrency == TypeOfCurrencies.Diamonds)
                {
                    mDiamondCurrencyCounters.Add(currencyCounter);
                }

                // Each counter found scene-wide is looked up by its currency in this layer's own
                // counters. A counter found here is always its own entry, so only counters from
                // other layers, or of a currency this layer has no counter for, reach the second
                // dictionary. Both Add calls throw on a duplicate key, so at most one counter per
                // currency may exist in this layer and one in the other layers.
                if (!currenciesOfThisLayer.ContainsKey(typeOfCurrency) || !currenciesOfThisLayer[typeOfCurrency].Equals(currencyCounter))
                {
                    currenciesNotOfCurrentLayer.Add(typeOfCurrency, currencyCounter);
                }
            }

            // With no counters on other layers, every counter keeps its local position.
            if (currenciesNotOfCurrentLayer.Count > 0)
            {
                foreach (TypeOfCurrencies currency in currenciesOfThisLayer.Keys)
                {
                    CurrencyCounter thisCounter = currenciesOfThisLayer[currency];
                    float x = thisCounter.transform.localPosition.x;
                    float y = thisCounter.transform.localPosition.y;
                    float z = thisCounter.transform.localPosition.z;

                    if (currenciesNotOfCurrentLayer.ContainsKey(currency))
                    {
                        CurrencyCounter otherCounter = currenciesNotOfCurrentLayer[currency];
                        x = otherCounter.transform.localPosition.x;
                        y = otherCounter.transform.localPosition.y;
                    }
                    else
                    {
                        // Uses whichever counter Keys.First() returns. Only y is taken, so x stays
                        // where the prefab put it.
                        CurrencyCounter otherCounter = currenciesNotOfCurrentLayer[currenciesNotOfCurrentLayer.Keys.First()];
                        y = otherCounter.transform.localPosition.y;
                    }

                    thisCounter.transform.localPosition = new Vector3(x, y, z);
                }
            }
        }

        /// <summary>
        /// PlaceCurrencyCounters must come before ChangeCurrencyCounterUpdateStatus because it
        /// creates the list that the second call iterates. The pause here is matched by the Resume
        /// in OnDestroy.
        /// </summary>
        public override void OnStart()
        {
            PlaceCurrencyCounters();
            ChangeCurrencyCounterUpdateStatus(false);
            PhysicsPauseManager.Instance.Pause();
        }

        /// <summary>
        /// Hides all four areas, then reactivates only the area for the chosen tab. A value outside
        /// the four cases leaves every area hidden. The tab buttons are always updated so that only
        /// the matching one is selected.
        /// </summary>
        private void SelectTab(StoreTabs tab)
        {
            mSelectedTab = tab;
            _gemsArea.gameObject.SetActive(false);
            _chaptersArea.gameObject.SetActive(false);
            _hatsArea.gameObject.SetActive(false);
            _cannonArea.gameObject.SetActive(false);

            _gemsTabButton.SetSelected(tab == StoreTabs.Gems);
            _chaptersTabButton.SetSelected(tab == StoreTabs.Chapters);
            _hatsTabButton.SetSelected(tab == StoreTabs.Hats);
            _cannonsTabButton.SetSelected(tab == StoreTabs.Cannons);

            switch (tab)
            {
                case StoreTabs.Chapters:
                    _chaptersArea.gameObject.SetActive(true);
                    break;
                case StoreTabs.Gems:
                    _gemsArea.gameObject.SetActive(true);
                    break;
                case StoreTabs.Hats:
                    _hatsArea.gameObject.SetActive(true);
                    break;
                case StoreTabs.Cannons:
                    _cannonArea.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Lays out each category as one row starting from _minScrollPosition's x. Each card is
        /// centred at x + width/2 with its top edge at localy. Example: cards of width 2 with
        /// spacing s starting at x=0 get centres at 1, then 3+s, then 5+2s. x is reset before each
        /// category.
        /// </summary>
        private void PresentItems()
        {
            float localx = _minScrollPosition.localPosition.x;
            float localy = _minScrollPosition.localPosition.y;
            float x = localx;

            #region Chapter Card Presentation
            ChapterCard[] chapters = StoreConfiguration.CHAPTER_STORE_BUILDER.BuildAll().ToArray();
            foreach (ChapterCard chapterCard in chapters)
            {
                Vector3 size = chapterCard.gameObject.GetSize();

                // Only chapter cards with a BuyableStoreItem get input registered, and both of
                // their handlers are empty.
                chapterCard.SellIntent = SellChapterIntent.FromStore;
                chapterCard.transform.parent = _chaptersArea.transform;
                chapterCard.transform.localPosition = new Vector3(x + size.x / 2, localy - size.y / 2, 0);
                if (chapterCard.BuyableStoreItem != null)
                {
                    chapterCard.RegisterInputs(this, delegate { }, delegate (ChapterCard purchasedCard) { });
                }

                mChapterCards.Add(chapterCard);
                x += size.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
            #endregion

            x = localx;

            #region Coin Presentation
            // The free-gems offer is kept only when AdsManager.SupportsVideo() is true. Every
            // other offer is always kept.
            GemOfferCard[] coins = StoreConfiguration.COIN_STORE_BUILDER.BuildFiltering(coinStoreItem => coinStoreItem.Alias != ShopPackages.FreeGems.ToString() || AdsManager.SupportsVideo()).ToArray();
            foreach (GemOfferCard gemCard in coins)
            {
                Vector3 size = gemCard.gameObject.GetSize(ignoreYScale: true);

                mGemCards.Add(gemCard);
                gemCard.transform.parent = _gemsArea.transform;
                gemCard.transform.localPosition = new Vector3(x + size.x / 2, localy - size.y / 2, 0);
                // On purchase, the reward screen appears only if the alias resolves to a
                // CoinPackGood. The purchase popup is closed only when the item is a
                // BuyableCoinStoreItem.
                gemCard.RegisterInputs(this, delegate (GemOfferCard purchasedCard)
                                             {
                                                 ShowDiamondRewardScreen(purchasedCard.StoreItem.Alias);
                                                 if (purchasedCard.StoreItem is BuyableCoinStoreItem)
                                                     InternalPurchaseManager.ClosePopupView();
                                             }
                                    );
                x += size.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
            #endregion

            x = localx;

            #region Hat Presentation
            HatCard[] hatCards = StoreConfiguration.HAT_STORE_BUILDER.BuildAll().ToArray();
            foreach (HatCard hatCard in hatCards)
            {
                Vector3 size = hatCard.gameObject.GetSize(ignoreYScale: true);

                mHatCards.Add(hatCard);
                hatCard.transform.parent = _hatsArea.transform;
                hatCard.transform.localPosition = new Vector3(x + size.x / 2, localy - size.y / 2, 0);
                // After an equip, every hat card rechecks its usage state, so a previously
                // equipped hat also updates its display.
                hatCard.RegisterInputs(this, delegate { }, delegate (BaseSkinCard<HatStoreItem, HatUnlockGood> equippedHatCard)
                                                           {
                                                               RestartAdvisor.Advise();
                                                               mHatCards.ForEach(lHatCard => lHatCard.CheckUsageState());
                                                           }
                                     );
                x += size.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
            #endregion

            x = localx;

            #region Cannons Presentation
            CannonCard[] cannonCards = StoreConfiguration.CANNON_STORE_BUILDER.BuildAll().ToArray();
            foreach (CannonCard cannonCard in cannonCards)
            {
                Vector3 size = cannonCard.gameObject.GetSize(ignoreYScale: true);

                mCannonCards.Add(cannonCard);
                cannonCard.transform.parent = _cannonArea.transform;
                cannonCard.transform.localPosition = new Vector3(x + size.x / 2, localy - size.y / 2, 0);
                // Same as hats, but the recheck covers only the cannon cards.
                cannonCard.RegisterInputs(this, delegate { }, delegate (BaseSkinCard<CannonStoreItem, CannonUnlockGood> equippedCannonCard)
                                                               {
                                                                   RestartAdvisor.Advise();
                                                                   mCannonCards.ForEach(lCannonCard => lCannonCard.CheckUsageState());
                                                               }
                                         );
                x += size.x + GameConstants.SPACE_BETWEEN_STORE_ITEMS;
            }
            #endregion
        }

        /// <summary>
        /// Does nothing when the alias matches no CoinPackGood. Otherwise it pushes a reward layer
        /// carrying the store item and the pack's Quantity.
        /// </summary>
        private void ShowDiamondRewardScreen(string itemIdentifier)
        {
            var lDiamondsPack = ShoppingManager.SearchBuyableGood<CoinPackGood>(itemIdentifier);
            if (lDiamondsPack != null)
            {
                var lCoinStoreItem = StoreConfiguration.COINS_ITEMS[itemIdentifier];
                GameObject lDiamondRewardObject = ViewLoader.Instance.LoadView(ViewsNames.DiamondRewardView);
                LayerManager.Instance.AddLayerOnTop(lDiamondRewardObject, true, new DiamondRewardDatapack(lCoinStoreItem, lDiamondsPack.Quantity));
            }
        }

        private void ChangeCurrencyCounterUpdateStatus(bool updateable)
        {
            foreach (CurrencyCounter currencyCounter in this.mDiamondCurrencyCounters)
            {
                // Only diamond counters are affected. OnStart passes false here and OnDestroy
                // passes true.
                currencyCounter.UpdateAutomatically = updateable;
            }
        }

        private void UpdateCurrencyCounters()
        {
            foreach (CurrencyCounter currencyCounter in this.mDiamondCurrencyCounters)
            {
                // UpdateValue(true) is called on each diamond counter directly, because automatic
                // updates are off while the store is open.
                currencyCounter.UpdateValue(true);
            }
        }

        /// <summary>
        /// Order matters. Cards are built and parented before the areas are initialised. SelectTab
        /// runs before the focus step because that step reads mSelectedTab. The cast requires the
        /// datapack to be a StoreDatapack.
        /// </summary>
        public override void OnDataPackReceived(object dataPack)
        {
            VideoRewardManager.SetCanShowVideoReward(true);

            PresentItems();

            // Initialize the scrolling areas at this point
            _gemsArea.Initialize();
            _chaptersArea.Initialize();
            _hatsArea.Initialize();
            _cannonArea.Initialize();

            StoreDatapack storeDataPack = (StoreDatapack)dataPack;
            SelectTab(storeDataPack.StoreTab);
            if (storeDataPack.HasAliasToFocus)
            {
                string aliasToFocus = storeDataPack.AliasToFocus;
                MonoBehaviour pivotToFocus = null;

                #region Search and set pivotToFocus
                // Searches chapters, then gems, then hats, then cannons, and the first list with a
                // card whose alias matches wins. A null result means no match in that list.
                var lChapterCard = mChapterCards.First(chapterCard => chapterCard.StoreItem.Alias.Equals(aliasToFocus));
                if (lChapterCard != null)
                {
                    pivotToFocus = lChapterCard;
                }
                else
                {
                    var lGemCard = mGemCards.First(gemCard => gemCard.StoreItem.Alias.Equals(aliasToFocus));
                    if (lGemCard != null)
                    {
                        pivotToFocus = lGemCard;
                    }
                    else
                    {
                        var lHatCard = mHatCards.First(hatCard => hatCard.StoreItem.Alias.Equals(aliasToFocus));
                        if (lHatCard != null)
                        {
                            pivotToFocus = lHatCard;
                        }
                        else
                        {
                            var lCannonCard = mCannonCards.First(cannonCard => cannonCard.StoreItem.Alias.Equals(aliasToFocus));
                            if (lCannonCard != null)
                            {
                                pivotToFocus = lCannonCard;
                            }
                        }
                    }
                }
                #endregion

                // The area that scrolls is the one for the selected tab, whichever list the card
                // came from. The target is the card's localPosition within its own area.
                if (pivotToFocus != null)
                {
                    switch (mSelectedTab.Value)
                    {
                        case StoreTabs.Cannons:
                            _cannonArea.ScrollTo(pivotToFocus.transform.localPosition);
                            break;
                        case StoreTabs.Chapters:
                            _chaptersArea.ScrollTo(pivotToFocus.transform.localPosition);
                            break;
                        case StoreTabs.Gems:
                            _gemsArea.ScrollTo(pivotToFocus.transform.localPosition);
                            break;
                        case StoreTabs.Hats:
                            _hatsArea.ScrollTo(pivotToFocus.transform.localPosition);
                            break;
                    }
                }
            }

            // Logged after every other setup step, carrying the datapack's Intent.
            AnalyticsController.LogEventWithParameters(new OpenedStore(storeDataPack.Intent));
        }

        /// <summary>
        /// Escape closes the store in the same way as the close button and returns true.
        /// </summary>
        public override bool OnEscapeKeyDown()
        {
            Close();
            return true;
        }

        /// <summary>
        /// Calls Remove on every card built in PresentItems, across all four lists.
        /// </summary>
        public override void OnBeforeLayerDestroyed()
        {
            mChapterCards.ForEach(chapterCard => chapterCard.Remove());
            mGemCards.ForEach(gemCard => gemCard.Remove());
            mCannonCards.ForEach(cannonCard => cannonCard.Remove());
            mHatCards.ForEach(hatCard => hatCard.Remove());
        }

        /// <summary>
        /// Reverses Awake and OnStart: it unsubscribes from purchases, resumes physics and turns
        /// automatic diamond counter updates back on.
        /// </summary>
        private void OnDestroy()
        {
            ShoppingManager.OnBuyAndBeforeUse -= ShoppingManagerOnBuy;
            PhysicsPauseManager.Instance.Resume();

            ChangeCurrencyCounterUpdateStatus(true);

            if (OnCloseStore != null) OnCloseStore();
        }

        /// <summary>
        /// Shows the mini loading view, then defers loading and pushing the store layer to the next
        /// frame. The optional callback receives the StoreView after the layer has been added and
        /// before the loading view is removed.
        /// </summary>
        public static void BeginShowing(StoreDatapack storeDatapack, Action<StoreView> onBeginToOpenStore = null)
        {
            MiniLoadingView.Show();
            NextFrameScheduler.Schedule(() =>
            {
                GameObject storeObject = ViewLoader.Instance.LoadView(ViewsNames.StoreView);
                StoreView storeView = storeObject.GetComponent<StoreView>();
                LayerManager.Instance.AddLayerOnTop(storeView.gameObject, true, storeDatapack);

                if (onBeginToOpenStore != null)
                    onBeginToOpenStore(storeView);

                MiniLoadingView.Remove();
            });
        }
    }
}
