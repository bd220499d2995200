/*
 * Popup layer announcing a newly unlocked hat or cannon skin. OnDataPackReceived builds the
 * matching store card and parents it under an anchor. It also writes a two-line localized title
 * and shows the card's non-gem price with its currency icon and colour. Clicking the card's store
 * action closes the popup with a "went to the store" flag. The card's store-open callback is
 * forwarded through OnStoreOpened. OnClose fires only after the removal effect finishes and
 * carries that flag, so subscribers can tell a plain dismissal from a store visit.
 */
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;
using Price = peldador.NewToyWars.Finance.Shopping.Price;

namespace peldador.MedievalToyWars.Views
{

	[RestrictNumberOfUsedCollections(3)]
	public class SkinUnlockView : IInputReceivable
	{

		public delegate void SkinUnlockViewCloseHandler(SkinUnlockView skinUnlockView, bool wentToTheStore);

		public event SkinUnlockViewCloseHandler OnClose;

		public delegate void SkinUnlockViewOpenStoreHandler(SkinUnlockView skinUnlockView, StoreView storeView);

		public event SkinUnlockViewOpenStoreHandler OnStoreOpened;


		[SerializeField]
		private GameObject _skinCardAnchor;
		[SerializeField]
		private GameObject _closeButton;
		[SerializeField]
		private OuterAura _outerAura;

		[SerializeField]
		private GameObject _skinValueContainer;
		[SerializeField]
		private tk2dBaseSprite _currencyIcon;
		[SerializeField]
		private tk2dTextMesh _currencyValue;
		[SerializeField]
		private tk2dTextMesh _unlockedTitle;

		
		
		/// <summary>
		/// Written by Close before the layer is removed, so OnLayerEffectFinished can report it
		/// once removal completes.
		/// </summary>
		private bool mWentToTheStore = false;



		private void Awake()
		{
			RegisterButtonAction(_closeButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{
				Close(false);
			});
		}
		
		
		public override void OnStart() { }




		/// <summary>
		/// The aura appears only once the entrance effect has finished. OnClose is raised at the
		/// end of the exit effect, not when Close is called.
		/// </summary>
		public override void OnLayerEffectFinished(bool removing)
		{
			if (removing)
			{
				if(OnClose != null)
				{
					OnClose(this, mWentToTheStore);
				}
			}
			else
			{
				_outerAura.Show();
			}
		}
		
		
		/// <summary>
		/// The data pack must be a SkinUnlockDatapack. Its item type picks the card builder, and
		/// its alias picks the entry in that builder's item table.
		/// </summary>
		public override void OnDataPackReceived(object dataPack)
		{

			SkinUnlockDatapack skinUnlockDatapack = (SkinUnlockDatapack)dataPack;
			

			System.Type skinType = skinUnlockDatapack.SkinStoreItemType;


			GameObject itemContainer = null;
			peldador.NewToyWars.Store.IBuyableItem storeItem = null;
			string newItemStringId = null;
			string itemNameStringId = null;


			// Only HatStoreItem and CannonStoreItem build a card. Each branch sets the card, its
			// store item and the two localization keys used for the title.
			if (skinType.Equals(typeof(HatStoreItem)))
			{

				HatCard hatCard = StoreConfiguration.HAT_STORE_BUILDER.Build(StoreConfiguration.HATS_ITEMS[skinUnlockDatapack.SkinAlias]);
				hatCard.IsShowingUnlockMode = true;
				// The card's store click routes to StoreOnClick, which closes this popup with the
				// store flag set. The store-open callback passes the StoreView on to
				// OnStoreOpened.
				hatCard.RegisterInputs(this, null, null, delegate(BaseSkinCard<HatStoreItem, Finance.Shopping.Durables.HatUnlockGood> storeCard)
				{
					StoreOnClick();
				},
				delegate(StoreView storeView)
				{
					StoreOpened(storeView);
				});

				itemContainer = hatCard.gameObject;
				storeItem = hatCard.StoreItem as peldador.NewToyWars.Store.IBuyableItem;

				newItemStringId = "NEW_HAT_TEXT";
				itemNameStringId = "HAT_TEXT";

			}
			else if (skinType.Equals(typeof(CannonStoreItem)))
			{
				CannonCard cannonCard = StoreConfiguration.CANNON_STORE_BUILDER.Build(StoreConfiguration.CANNONS_ITEMS[skinUnlockDatapack.SkinAlias]);
				cannonCard.IsShowingUnlockMode = true;
				cannonCard.RegisterInputs(this, null, null, delegate(BaseSkinCard<CannonStoreItem, Finance.Shopping.Durables.CannonUnlockGood> storeCard)
				{
					StoreOnClick();
				},
				delegate(StoreView storeView)
				{
					StoreOpened(storeView);
				});
				
				itemContainer = cannonCard.gameObject;
				storeItem = cannonCard.StoreItem as peldador.NewToyWars.Store.IBuyableItem;

				newItemStringId = "NEW_CANNON_TEXT";
				itemNameStringId = "CANNON_TEXT";
			}
			else
			{
				//NA
			}


			string newItemText = LocalizationManager.GetText("INTERFACE", newItemStringId).ToUpperInvariant();
			// The second title line is the item name followed by the exclamation text, both
			// upper-cased. The first line is the "new item" text, and the two are joined with a
			// line break.
			string itemNameText = (LocalizationManager.GetText("INTERFACE", itemNameStringId).ToUpperInvariant() + LocalizationManager.GetText("INTERFACE", "EXCLAMATION_TEXT").ToUpperInvariant());

			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unlockedTitle), peldador.Utils.StringExtensions.ConcatenateWithLineBreaks(newItemText, itemNameText), true);


			// The price display is filled only when the card yields an IBuyableItem; otherwise the
			// icon and value keep their previous content.
			if(storeItem != null)
			{
				Price price = storeItem.StoreAlias.GetNonGemPrice();

				string currencySpriteName = price.CurrencyAlias.GetIconAlias();

				_currencyIcon.SetSprite(currencySpriteName);

				// The price is shown as a whole number, so an amount of 12.6 is displayed as "13".
				int priceInInt = Mathf.RoundToInt(price.Amount);
				string priceInString = priceInInt.ToString();

				TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_currencyValue), priceInString, true);

				_currencyValue.color = price.CurrencyAlias.GetCurrency().GetTextColor();

			}

			

			// Parenting the card to the anchor at local zero places it exactly on the anchor's
			// position.
			itemContainer.transform.parent = _skinCardAnchor.transform;
			itemContainer.transform.localPosition = Vector3.zero;

		}



		public override bool OnEscapeKeyDown()
		{
			Close(false);
			return true;
		}	
		
		
		/// <summary>
		/// The flag is stored before RemoveLayer starts the exit effect, because
		/// OnLayerEffectFinished reads it when raising OnClose.
		/// </summary>
		private void Close(bool wentToTheStore)
		{
			
			mWentToTheStore = wentToTheStore;
			
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
			
		}


		private void StoreOnClick()
		{
			Close(true);
		}


		private void StoreOpened(StoreView storeView)
		{
			if(OnStoreOpened != null)
			{
				OnStoreOpened.Invoke(this, storeView);
			}
		}
		
		
	}

}
