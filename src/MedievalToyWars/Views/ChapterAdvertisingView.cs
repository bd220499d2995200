/*
 * Shows a chapter purchase offer as a layer, with a store chapter card under one anchor and a
 * typed king message under another, both built when the data pack arrives. The card's purchase
 * callbacks, the close button and the escape key raise the view's events and then remove the
 * layer. OnCancel and OnClose are separate: OnClose is raised only when the removal effect
 * finishes. Closing also restarts animations on a BaseMapView found in the scene.
 */
namespace peldador.MedievalToyWars.Views {
	using UnityEngine;
	
	using peldador.MedievalToyWars.InterfaceElements;
	using peldador.MedievalToyWars.Store;
	using peldador.NewToyWars.Attributes;
	using peldador.NewToyWars.Views;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using peldador.tk2d;
	using peldador.Utils.Text;
	
	
	[RestrictNumberOfUsedCollections(3)]
	public class ChapterAdvertisingView : BaseKingChatView {
		/// <summary>
		/// Both key formats take the chapter id and are looked up in the KING localization session;
		/// e.g. an id that formats as 3 gives CAMPAIGN_3_ADVERTISING, or CAMPAIGN_3_AD_AFTER_FREE
		/// when the pack's IsAfterFreeText is true.
		/// </summary>
		private const string ADVERTISING_LOCALIZED_KEY_FORMAT = "CAMPAIGN_{0}_ADVERTISING";
		private const string ADVERTISING_AFTER_FREE_LOCALIZED_KEY_FORMAT = "CAMPAIGN_{0}_AD_AFTER_FREE";
		
		[SerializeField]
		private GameObject _advertisingAnchor;
		[SerializeField]
		private GameObject _kingChatAnchor;
		[SerializeField]
		private GameObject _closeButton;
		
		public delegate void ChapterAdvertisingViewHandler(ChapterAdvertisingView chapterAdvertisingView);
		
		public event ChapterAdvertisingViewHandler OnCancel;
		public event ChapterAdvertisingViewHandler OnPurchaseWithDiamonds;
		public event ChapterAdvertisingViewHandler OnPurchaseWithRealMoney;
		public event ChapterAdvertisingViewHandler OnClose;
		
		private void Awake() {
			RegisterButtonAction(
				_closeButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					// Cancel runs before Close, so OnCancel subscribers hear of the dismissal
					// before the layer removal is requested; the escape key uses the same order.
					Cancel();
					Close();
				}
			);
		}
		
		public override void OnStart() {
		}
		
		/// <summary>
		/// Typing starts only after the show effect ends, and OnClose is raised here rather than in
		/// Close, so it comes after the removal effect.
		/// </summary>
		public override void OnLayerEffectFinished(bool removing) {
			if (!removing) {
				KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
			} else {
				if (OnClose != null) {
					OnClose(this);
				}
			}
		}
		
		protected override void OnDataPackReceived(object dataPack, KingChat kingChat) {
			// This is a direct cast, so a pack of any other type throws InvalidCastException.
			ChapterAdvertisingDatapack chapterAdvertisingDatapack = (ChapterAdvertisingDatapack) dataPack;
			
			// The card is built from the store entry indexed by the chapter id and takes the
			// pack's sell intent before its inputs are wired.
			ChapterCard chapterCard = StoreConfiguration.CHAPTER_STORE_BUILDER.Build(StoreConfiguration.CHAPTERS_ITEMS[chapterAdvertisingDatapack.ChapterIdentification.ChapterId]);
			chapterCard.SellIntent = chapterAdvertisingDatapack.SellIntent;
			chapterCard.RegisterInputs(
				this,
				(ChapterCard purchasedChapterCard) => {
					// The real-money path also closes the purchase manager's popup before raising
					// its event; the diamond path goes straight to its event and Close.
					InternalPurchaseManager.ClosePopupView();
					if (OnPurchaseWithRealMoney != null) {
						OnPurchaseWithRealMoney(this);
					}
					Close();
				},
				(ChapterCard purchasedChapterCard) => {
					if (OnPurchaseWithDiamonds != null) {
						OnPurchaseWithDiamonds(this);
					}
					Close();
				}
			);
			
			// Setting the local position to zero after reparenting places the card exactly at the
			// anchor; the king chat is placed the same way below.
			chapterCard.transform.parent = _advertisingAnchor.transform;
			chapterCard.transform.localPosition = Vector3.zero;
			
			string advertisingLocalizedFormatToUse;
			if (chapterAdvertisingDatapack.IsAfterFreeText) {
				advertisingLocalizedFormatToUse = ADVERTISING_AFTER_FREE_LOCALIZED_KEY_FORMAT;
			} else {
				advertisingLocalizedFormatToUse = ADVERTISING_LOCALIZED_KEY_FORMAT;
			}
			string advertisingLocalizedKey = string.Format(advertisingLocalizedFormatToUse, chapterAdvertisingDatapack.ChapterIdentification.ChapterId);
			string kingText = LocalizationManager.GetText("KING", advertisingLocalizedKey);
			
			kingChat.transform.parent = _kingChatAnchor.transform;
			kingChat.transform.localPosition = Vector3.zero;
			// The last two arguments are false and null, where ChapterUnlockView passes true and
			// its own Close method.
			kingChat.Initialize(
				this,
				KingChatMode.TypingMachine,
				kingText, false, null
			);
		}
		
		protected override void OnEscapeKeyDownWhenNotTyping() {
			Cancel();
			Close();
		}
		
		private void Cancel() {
			if (OnCancel != null) {
				OnCancel(this);
			}
		}
		
		private void Close() {
			// This removes the view's layer and then resumes map animations; OnClose follows later
			// from OnLayerEffectFinished.
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
			
			BaseMapView baseMapView = FindObjectOfType<BaseMapView>();
			baseMapView.PlayAnimations();
		}
	}
}
