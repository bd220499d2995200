/*
 * Handles the map screen's overlay buttons and the escape key. Awake connects the settings button
 * to a settings layer, and the plus and cart buttons to the store on the gems and chapters tabs,
 * each with its own open intent. An optional extra button adds diamonds. The escape key opens a
 * two-button popup that either closes itself or quits the application.
 */
using System;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Finance;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.Utils;
using peldador.Utils.Pause;
using UnityEngine;
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.Views
{
	public class GuiMapView : IInputReceivable
	{
		#region Properties

		/// <summary>
		/// Gives other code the diamond counter on the map overlay.
		/// </summary>
		public CurrencyCounter DiamondsCurrencyCounter
		{
			get
			{
				return this._diamondsCurrencyCounter;
			}
		}

		#endregion Properties

		#region SerializeFields

		[SerializeField]
		private GameObject _settingsButton;

		[SerializeField]
		private CurrencyCounter _diamondsCurrencyCounter;

		[SerializeField]
		private GameObject _moreDiamondsButton;

		[SerializeField]
		private GameObject _storeButton;

		[SerializeField]
		private GameObject _diamondIcon;

		[SerializeField]
		private GameObject _cheatButton;

		#endregion SerializeFields

		#region Unity methods

		private void Awake()
		{
			// Every button acts on release, and the press handlers do nothing.
			RegisterButtonAction(
				_settingsButton.name,
				onDown: (gameobject) => { },
				onUp: (gameobject) =>
				{
					this.ShowSettings();
				});

			RegisterButtonAction(
				_moreDiamondsButton.name,
				onDown: (gameobject) => { },
				onUp: (gameobject) =>
				{
					// The plus and cart buttons both open the store. They differ only in the
					// intent and the starting tab.
					OpenStore(OpenStoreIntent.FromMapPlusButton, StoreTabs.Gems);
				});

			RegisterButtonAction(
				_storeButton.name,
				onDown: (gameobject) => { },
				onUp: (gameobject) =>
				{
					OpenStore(OpenStoreIntent.FromMapCartButton, StoreTabs.Chapters);
				});

			// The extra button is optional. When assigned, its release adds 1000 diamonds, and it
			// is then deactivated right away, so it starts hidden.
			if (this._cheatButton != null)
			{
				RegisterButtonAction(
					_cheatButton.name,
					onDown: (gameobject) => { },
					onUp: (gameobject) =>
					{
						CurrencyManager.Instance.AddValue(TypeOfCurrencies.Diamonds.ToString(), 1000);
					});
				_cheatButton.SetActive(false);
			}
		}

		#endregion Unity methods

		#region Override methods

		public override void OnStart()
		{
		}

		#endregion Override methods

		#region Private methods

		private void ShowSettings()
		{
			var pauseSettingsView = ViewLoader.Instance.LoadView(ViewsNames.SettingsView);
			LayerManager.Instance.AddLayerOnTop(pauseSettingsView, true);
		}

		private void OpenStore(OpenStoreIntent openStoreIntent, StoreTabs tab)
		{
			StoreView.BeginShowing(new StoreDatapack(tab, openStoreIntent), null);
		}

		public override bool OnEscapeKeyDown()
		{
			// A new popup is loaded on each escape press. The No action removes that same popup
			// instance.
			var popupView = ViewLoader.Instance.LoadView(ViewsNames.PopupView);

			PopupDatapack popupDatapack = new PopupDatapack(
				PopupType.TwoButtons,
				PopupSizes.Tiny,
				LocalizationManager.GetText("INTERFACE", "EXIT_CONFIRMATION_MESSAGE"),
				new[]
				{
					new PopupDatapack.ButtonDefinition(
						LocalizationManager.GetText("INTERFACE", "NO_TEXT").ToUpperInvariant(),
						actionToDo: () => 
						{
							LayerManager.Instance.RemoveLayer(popupView, false, true);
						},
						true),
					new PopupDatapack.ButtonDefinition(
						LocalizationManager.GetText("INTERFACE", "YES_TEXT").ToUpperInvariant(),
						actionToDo: () =>
						{
							// Choosing Yes quits the application.
							Application.Quit();
						},
						false)
				}
			);
			LayerManager.Instance.AddLayerOnTop(popupView, true, popupDatapack);

			// Returns true each time, after the confirmation popup has been added on top.
			return true;
		}

		#endregion Private methods
	}
}
