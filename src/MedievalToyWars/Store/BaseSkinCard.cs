/*
 * Drives a store card for one skin: its localized name, its sprite, its prices and a section that
 * shows whether the skin is for sale, owned, equipped or shown with coins. InitializeInternal
 * reads the item's store alias to find out whether it has a gem price, a non-gem price or both. It
 * sets the widget layout and caches those two flags. UpdateExternPrices and RegisterInputs read
 * the flags later, so both must run after initialization. CheckUsageState picks the mode from
 * purchase state, the unlock-mode flag and the equipped skin name, and the Mode setter turns the
 * matching sections on. Subclasses supply the localization section, equipped-skin access,
 * availability check, confirmation key and store tab.
 */
using UnityEngine;
using System;
using peldador.NewToyWars.Store;
using peldador.Utils.LayerSystem;
using peldador.Utils;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.Utils.Text;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Skins;
using peldador.NewToyWars.Finance;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Destroyer;
using peldador.tk2d;

namespace peldador.MedievalToyWars.Store
{
    public abstract class BaseSkinCard<TStoreItem, TDurableGood> : BaseStoreItemView<TStoreItem>
        where TStoreItem : SkinStoreItem
        where TDurableGood : DurableGood
    {
        /// <summary>
        /// The three button-name formats get the concrete card type name joined with the item
        /// alias. For example, a CannonCard with alias "Iron" gets "Equip_CannonCardIron".
        /// RegisterInputs looks buttons up by these names, so they must differ between cards.
        /// </summary>
        private const string BUY_WITH_GEMS_BUTTON_NAME_FORMAT = "BuyWithGems_{0}";
        private const string EQUIP_BUTTON_NAME_FORMAT = "Equip_{0}";
        private const string OPEN_STORE_BUTTON_NAME_FORMAT = "OpenStore_{0}";
        /// <summary>
        /// Filled with the upper-cased non-gem currency alias to build an INTERFACE localization
        /// key. That text is shown only when the non-gem price is the item's sole price.
        /// </summary>
        private const string UNLOCK_ALL_TEXT_KEY_FORMAT = "FETCH_ALL_{0}_TEXT";

        #region Serialized fields

        [SerializeField]
        private tk2dTextMesh _skinNameTextMesh;
        [SerializeField]
        private tk2dBaseSprite _skinSprite;

        [SerializeField]
        private tk2dBaseSprite _chapterCoinSprite;
        [SerializeField]
        private tk2dTextMesh _chapterCoinQuantityText;

        [SerializeField]
        private tk2dTextMesh _gemsQuantityText;

        [SerializeField]
        private tk2dBaseSprite _coinContainer;
        [SerializeField]
        private tk2dBaseSprite _orSprite;
        [SerializeField]
        private GameObject _buyWithGemsButton;
        [SerializeField]
        private tk2dTextMesh _unlockAllText;
        [SerializeField]
        private tk2dTextMesh _remainingText;

        [SerializeField]
        private GameObject _equipButton;
        [SerializeField]
        private GameObject _openStoreButton;
        [SerializeField]
        private GameObject _equippedBackground;

        [SerializeField]
        private GameObject _buySession;
        [SerializeField]
        private GameObject _boughtSession;
        [SerializeField]
        private GameObject _unlockedSession;

        #endregion

        /// <summary>
        /// Fetched in Awake from the same GameObject and used only by Remove, so the card needs
        /// this component to be removable.
        /// </summary>
        private BaseObjectDestroyMethod mObjectDestroyMethod;

        /// <summary>
        /// When true, an owned skin shows the coin-showing unlocked section instead of its equipped
        /// or unlocked state.
        /// </summary>
        private bool _mIsShowingUnlockMode;
        private SkinCardMode _mSkinCardMode;

        protected abstract string LocalizedSession { get; }

        protected abstract string UsedSkinName { get; set; }

        protected abstract bool IsSkinAvailable(string skinAlias);

        /// <summary>
        /// Both flags start false and are set only in InitializeInternal for buyable items. Until
        /// then, UpdateExternPrices writes no prices and RegisterInputs skips the gem button.
        /// </summary>
        private bool mHasNonGemPrice;
        private bool mHasDiamondPrice;

        /// <summary>
        /// Each mesh wrapper is paired with a template captured once in Awake and reused on every
        /// price update.
        /// </summary>
        private ITextMesh mDiamondPriceTextMesh;
        private ITextMesh mNonDiamondPriceTextMesh;
        private ITextMesh mRemainingNonDiamondTextMesh;

        private TextMeshFormatTemplate mDiamondPriceTemplate;
        private TextMeshFormatTemplate mNonDiamondPriceTemplate;
        private TextMeshFormatTemplate mRemainingNonDiamondTemplate;

        protected abstract string BuyingConfirmationLocalizedKey { get; }		

		protected abstract StoreTabs StoreTabToOpen {get; }

        public SkinCardMode Mode
        {
            get { return _mSkinCardMode; }
            // Selling shows only the buy section. Unlocked and Equipped share the bought section
            // and differ only by the equip button versus the equipped background.
            // UnlockedShowingCoins shows only the unlocked section.
            set
            {
                _mSkinCardMode = value;

                _buySession.SetActive(value == SkinCardMode.Selling);
                _boughtSession.SetActive(value == SkinCardMode.Unlocked || value == SkinCardMode.Equipped);
                _equipButton.SetActive(value == SkinCardMode.Unlocked);
                _equippedBackground.SetActive(value == SkinCardMode.Equipped);
                _unlockedSession.SetActive(value == SkinCardMode.UnlockedShowingCoins);
            }
        }

        public bool IsShowingUnlockMode
        {
            get { return _mIsShowingUnlockMode; }
            // Setting the flag re-evaluates the mode at once, so the visible section follows it
            // without another call.
            set
            {
                _mIsShowingUnlockMode = value;
                CheckUsageState();
            }
        }

        private bool IsInStore
        {
            // True when any ancestor holds a StoreView. The purchase call passes the negated
            // value, so a card outside the store gives true there.
            get { return GetComponentInParent<StoreView>() != null; }
        }

        private bool IsSelling
        {
            // Items that are not IBuyableItem never count as selling. Buyable ones are selling
            // until ShoppingManager reports as bought the TDurableGood found under their store
            // alias.
            get
            {
                IBuyableItem buyable = StoreItem as IBuyableItem;

                if (buyable != null)
                {
                    TDurableGood buyableGood = ShoppingManager.SearchBuyableGood<TDurableGood>(buyable.StoreAlias);
                    return !ShoppingManager.IsDurableGoodBuyed(buyableGood);
                }
                else return false;
            }
        }

        private void Awake()
        {
            // The three templates are taken from the text meshes as they are before any price is
            // written.
            mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();

            mDiamondPriceTextMesh = new Tk2dTextMeshContainer(_gemsQuantityText);
            mDiamondPriceTemplate = TextMeshFormatter.GetTemplate(mDiamondPriceTextMesh);

            mNonDiamondPriceTextMesh = new Tk2dTextMeshContainer(_chapterCoinQuantityText);
            mNonDiamondPriceTemplate = TextMeshFormatter.GetTemplate(mNonDiamondPriceTextMesh);

            mRemainingNonDiamondTextMesh = new Tk2dTextMeshContainer(_remainingText);
            mRemainingNonDiamondTemplate = TextMeshFormatter.GetTemplate(mRemainingNonDiamondTextMesh);
        }

        private string GetLocalizedSkinName()
        {
            return LocalizationManager.GetText(LocalizedSession, StoreItem.LocalizedNameKey); 
        }

        /// <summary>
        /// Does nothing, callback included, unless the subclass reports the alias as available. The
        /// used skin name is stored before CheckUsageState so the card can switch to Equipped,
        /// unless it is still selling or in unlock mode. Only then does the equip callback run and
        /// the sound play.
        /// </summary>
        private void UseSkin(Action<BaseSkinCard<TStoreItem, TDurableGood>> onEquipAction)
        {
            string cannonSkinAlias = StoreItem.Alias;

			if (IsSkinAvailable(cannonSkinAlias))
            {
                UsedSkinName = cannonSkinAlias;
                
                CheckUsageState();

                if (onEquipAction != null) onEquipAction(this);

                SoundController.PlayEquipSound(StoreItem as SkinStoreItem);
            }
        }

        public void CheckUsageState()
        {
            // The checks have a fixed precedence: selling, then unlock mode, then equipped, then
            // plain unlocked. For example, a bought skin that is in use while IsShowingUnlockMode
            // is true shows UnlockedShowingCoins, not Equipped.
            if(IsSelling)
            {
                Mode = SkinCardMode.Selling;
            }
            else if (IsShowingUnlockMode)
            {
                Mode = SkinCardMode.UnlockedShowingCoins;
            }
            else if (UsedSkinName.Equals(StoreItem.Alias))
            {
                Mode = SkinCardMode.Equipped;
            }
            else
            {
                Mode = SkinCardMode.Unlocked;
            }
        }

        protected override void InitializeInternal(TStoreItem storeItem)
        {
            // The name mesh is formatted without a cached template, because this runs once per
            // item.
            TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_skinNameTextMesh), GetLocalizedSkinName().ToUpperInvariant(), true);
			
			_skinSprite.spriteId = storeItem.SpriteId;

			string itemAlias = storeItem.Alias;

            // Each name is made from the runtime type name plus alias, so cannon and hat cards
            // with the same alias still get different button names.
            _buyWithGemsButton.name = string.Format(BUY_WITH_GEMS_BUTTON_NAME_FORMAT, this.GetType().Name + itemAlias);
			_equipButton.name = string.Format(EQUIP_BUTTON_NAME_FORMAT, this.GetType().Name + itemAlias);
			_openStoreButton.name = string.Format(OPEN_STORE_BUTTON_NAME_FORMAT, this.GetType().Name + itemAlias);

            IBuyableItem buyableStoreItem = storeItem as IBuyableItem;

            if(buyableStoreItem != null)
            {
                string buyableAlias = buyableStoreItem.StoreAlias;
                string nonDiamondCurrencyAlias = null;

                // The flags are derived from the store alias, not the skin alias. A cannon "Iron",
                // for example, is priced under "Iron_Cannon".
                mHasDiamondPrice = buyableAlias.HasPriceInDiamonds();
                mHasNonGemPrice = buyableAlias.HasNonGemPrice();

                if (mHasNonGemPrice)
                {
                    Price nonGemPrice = buyableAlias.GetNonGemPrice();
                    nonDiamondCurrencyAlias = nonGemPrice.CurrencyAlias;

                    // The coin icon and the colour of the amount text both come from the non-gem
                    // currency, so one card can show any chapter currency.
                    string nonGemSpriteName = nonDiamondCurrencyAlias.GetIconAlias();
                    _chapterCoinSprite.SetSprite(nonGemSpriteName);
                    _chapterCoinQuantityText.color = TypeOfCurrenciesExtensions.GetTextColor(nonDiamondCurrencyAlias.GetCurrency());
                }
                
                _coinContainer.gameObject.SetActive(mHasNonGemPrice);
                _buyWithGemsButton.gameObject.SetActive(mHasDiamondPrice);

                // With both prices, only the "or" sprite joins them. With only a non-gem price,
                // the remaining and unlock-all texts appear instead. With only a gem price, none
                // of the three appear.
                bool hasBothPriceTypes = mHasNonGemPrice && mHasDiamondPrice;

                _orSprite.gameObject.SetActive(hasBothPriceTypes);
                _remainingText.gameObject.SetActive(!hasBothPriceTypes && mHasNonGemPrice);
                _unlockAllText.gameObject.SetActive(!hasBothPriceTypes && mHasNonGemPrice);

                if(!hasBothPriceTypes)
                {
                    if(mHasDiamondPrice)
                    {
                        // A lone gem button is moved to x = 0 in its parent and keeps its y and z.
                        _buyWithGemsButton.transform.localPosition = new Vector3(0f, _buyWithGemsButton.transform.localPosition.y, _buyWithGemsButton.transform.localPosition.z);
                    }
                    else if(mHasNonGemPrice)
                    {
                        // Only reached when the non-gem price is the sole price, which matches
                        // when _unlockAllText was made visible above.
                        string fetchAllTextKey = string.Format(UNLOCK_ALL_TEXT_KEY_FORMAT, nonDiamondCurrencyAlias.ToUpperInvariant());
                        TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unlockAllText), LocalizationManager.GetText("INTERFACE", fetchAllTextKey).ToUpperInvariant(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the price texts from current data using the flags cached at initialization.
        /// Amounts are rounded to the nearest integer with Mathf.RoundToInt before display.
        /// </summary>
        public override void UpdateExternPrices()
        {
            IBuyableItem buyableStoreItem = StoreItem as IBuyableItem;

            if(buyableStoreItem != null)
            {
                string buyableAlias = buyableStoreItem.StoreAlias;
                string nonDiamondCurrencyAlias = null;

                if(mHasDiamondPrice)
                {
                    int diamondAmount = Mathf.RoundToInt(buyableAlias.GetPriceInDiamonds().Amount);
                    TextMeshFormatter.FormatTextMeshFollowingTemplate(mDiamondPriceTextMesh, diamondAmount.ToString(), mDiamondPriceTemplate);
                }

                if(mHasNonGemPrice)
                {
                    Price nonDiamondPrice = buyableAlias.GetNonGemPrice();
                    nonDiamondCurrencyAlias = nonDiamondPrice.CurrencyAlias;
					int nonDiamondAmount = Mathf.RoundToInt(nonDiamondPrice.Amount);	
                    string nonDiamondPriceString = nonDiamondAmount.ToString();

                    TextMeshFormatter.FormatTextMeshFollowingTemplate(mNonDiamondPriceTextMesh, nonDiamondPriceString, mNonDiamondPriceTemplate);
                }

				bool hasBothPriceTypes = mHasNonGemPrice && mHasDiamondPrice;

				if(!hasBothPriceTypes && mHasNonGemPrice)
				{
		            // Writes the current balance over the rounded limit, for example a balance of
		            // 3 and a limit of 10 gives "3/10". The balance is a float and is formatted as
		            // is. This runs under the same condition that made _remainingText visible.
		            int limitCoinAmount = Mathf.RoundToInt(CurrencyManager.Instance.GetLimit(nonDiamondCurrencyAlias).Value);
		            float currentCoinAmount = CurrencyManager.Instance.GetValue(nonDiamondCurrencyAlias);
					string remainingString = string.Format("{0}/{1}", currentCoinAmount, limitCoinAmount);
					TextMeshFormatter.FormatTextMeshFollowingTemplate(mRemainingNonDiamondTextMesh, remainingString, mRemainingNonDiamondTemplate);
				}
            }
        }

        protected override void ShowInternal()
        {
            // Re-checking on each show lets purchases or equips made elsewhere appear when the
            // card becomes visible again.
            CheckUsageState();
        }

        /// <summary>
        /// For every button, the first callback is empty and the second one does the work. The
        /// button names must already be set by InitializeInternal.
        /// </summary>
        public void RegisterInputs(IInputReceivable inputReceivable, Action<BaseSkinCard<TStoreItem, TDurableGood>> onBuyAction, Action<BaseSkinCard<TStoreItem, TDurableGood>> onEquipAction, Action<BaseSkinCard<TStoreItem, TDurableGood>> onBeginOpeningStoreAction = null, Action<StoreView> onStoreOpenedAction = null)
        {
            // The gem button is registered only when a gem price exists, matching its visibility.
            if (mHasDiamondPrice)
            {
                inputReceivable.RegisterButtonAction(_buyWithGemsButton.name,
                gameobject =>
                {
                },
                gameobject =>
                {
                    IBuyableItem buyableStoreItem = StoreItem as IBuyableItem;
                    GameObject popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
                    // Opens a two-button confirmation whose text is the subclass's confirmation
                    // key formatted with the localized skin name.
                    LayerManager.Instance.AddLayerOnTop(popupView, true, new PopupDatapack(PopupType.TwoButtons, PopupSizes.Medium, 
                    string.Format(LocalizationManager.GetText("INTERFACE", BuyingConfirmationLocalizedKey), GetLocalizedSkinName()), 
                    new PopupDatapack.ButtonDefinition[]
                    {
                        new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(), () =>
                        {
                            LayerManager.Instance.RemoveLayer(popupView, false, true);
                        }, true),
                        new PopupDatapack.ButtonDefinition(LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(), () =>
                        {
                            // The purchase goes through the nearest IInputReceivable ancestor, not
                            // the inputReceivable argument. On success it calls onBuyAction before
                            // equipping. On failure it opens a small insufficient-gems message.
                            GetComponentInParent<IInputReceivable>().TryBuyItWithDiamonds(buyableStoreItem.StoreAlias, true, !IsInStore, () =>
                            {
                                if (onBuyAction != null) onBuyAction(this);

                                UseSkin(onEquipAction);
                            }, 
                            () =>
                            {
                                GameObject insuficientWindow = ViewLoader.Instance.LoadView(ViewsNames.PopupView);
                                LayerManager.Instance.AddLayerOnTop(insuficientWindow, true, new PopupDatapack(PopupType.SimpleMessage, PopupSizes.Tiny, LocalizationManager.GetText("INTERFACE", "INSUFICIENT_GEMS_TEXT")), false, false);
                            });
                            // The confirmation popup is removed right after the purchase request
                            // is made, without waiting for its callbacks.
                            LayerManager.Instance.RemoveLayer(popupView, false, true);
                        }, false)
                    }),
                    false, false);
                });
            }

            inputReceivable.RegisterButtonAction(_equipButton.name,
                gameObject =>
                {
                },
                gameObject =>
                {
                    // Equipping goes through UseSkin, so an unavailable skin is ignored and the
                    // callback is not called.
                    UseSkin(onEquipAction);
                }
            );

            inputReceivable.RegisterButtonAction(_openStoreButton.name,
                gameObject =>
                {
                },
                gameObject =>
                {
                    // Opens the store on the subclass's tab with this item's alias.
                    // onStoreOpenedAction is called from the callback given to BeginShowing.
                    // onBeginOpeningStoreAction runs as soon as BeginShowing returns.
                    StoreView.BeginShowing(new StoreDatapack(StoreTabToOpen, OpenStoreIntent.FromUnlockedItem, StoreItem.Alias), (storeView) => { if (onStoreOpenedAction != null) onStoreOpenedAction(storeView); });

                    if (onBeginOpeningStoreAction != null) onBeginOpeningStoreAction(this);
                }
            );
        }

        public override void Remove()
        {
            // Removal goes through the destroy-method component cached in Awake, not a direct
            // Destroy of the GameObject.
            mObjectDestroyMethod.Destroy();
        }
    }
}
