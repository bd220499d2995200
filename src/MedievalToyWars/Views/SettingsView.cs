/*
 * Settings layer whose buttons, wired in Awake, close the layer, toggle mute, wipe saved data and
 * quit, restore purchases, or stack the credits view on top. While it exists it listens to
 * PurchaseManager.PurchasesRestored. When it is destroyed, it reports through the static
 * OnCloseSettings event whether a restore succeeded during its lifetime.
 */
using System;
using peldador.NewToyWars.Attributes;
using static peldador.NewToyWars.PersistenceBridge;
using peldador.Purchasing;
using peldador.Utils.LayerSystem;
using UnityEngine;
using peldador.MedievalToyWars.InterfaceElements;


namespace peldador.MedievalToyWars.Views
{

	[RestrictNumberOfUsedCollections]
	public class SettingsView : IInputReceivable
	{

		[SerializeField]
		private GameObject _settingsButton;

		[SerializeField]
		private MuteButton _muteButton;

		[SerializeField]
		private GameObject _cleanDataButton;

		[SerializeField]
		private GameObject _restorePurchasesButton;

		[SerializeField]
		private GameObject _creditsButton;


		/// <summary>
		/// Set only by a successful restore and never cleared, so one success followed by a failure
		/// still reports true on destroy.
		/// </summary>
		private bool mPurchasesRestored = false;

		
		public static event Action<bool> OnCloseSettings;


		private void Awake()
		{

			// Each registration passes an empty first handler, so only the second delegate does
			// any work.
			RegisterButtonAction(_settingsButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{
				Close();
			});

			RegisterButtonAction(_muteButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{
				_muteButton.EvaluateMute();
			});


			RegisterButtonAction(_cleanDataButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{


				// Saved data is deleted before the application quits, so nothing from this session
				// can write it back.
				PersistenceManager.DeleteAll();
				Application.Quit();


			});



			
			RegisterButtonAction(_restorePurchasesButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{
				InternalPurchaseManager.BeginRestoringAllPurchases();
			});
			RegisterButtonAction(_creditsButton.name, delegate(GameObject gameobject)
			{
			}, delegate(GameObject gameobject)
			{
				LayerManager.Instance.AddLayerOnTop(ViewLoader.Instance.LoadView(ViewsNames.CreditsView), true);
			});
			// Subscribing to a static event keeps this view reachable, which is why OnDestroy
			// removes the handler.
			PurchaseManager.PurchasesRestored += OnPurchasesRestored;


			// Hidden at startup, so the wipe-and-quit handler above is reachable only if something
			// re-enables the button.
			_cleanDataButton.SetActive(false);

		}

		
		public override void OnStart()
		{
		}


		private void OnPurchasesRestored(bool success)
		{
			if (success)
			{
				mPurchasesRestored = true;
			}
		}


		public override void OnLayerEffectStarted(bool removing)
		{
			// Every lower-volume lock added when the layer slides in is matched by one removal
			// when it slides out.
			SoundController.PlaySlideEffect(!removing);

			if (removing)
			{
				SoundController.RemoveLowerVolumeLock();
			}
			else
			{
				SoundController.AddLowerVolumeLock();
			}
		}

		
		public override bool OnEscapeKeyDown()
		{
			Close();
			return true;
		}
		
		
		private void Close()
		{
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}

		
		private void OnDestroy()
		{
			PurchaseManager.PurchasesRestored -= OnPurchasesRestored;


			if (OnCloseSettings != null)
			{
				// Subscribers learn about a restore only here, after the layer is gone, and not at
				// the moment it happens.
				OnCloseSettings(mPurchasesRestored);
			}
		}


	}

}
