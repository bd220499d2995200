/*
 * Offers one consumable for purchase during gameplay, showing its rounded local price and an icon
 * chosen from the consumable. Physics is paused once the show effect ends and resumed as soon as
 * the removal effect starts. Buying goes through the scene's HudGameplayView, whose completion
 * callback closes the dialog as bought. The close button and escape close it as not bought, and
 * each close logs an analytics offer event for the current level when the consumable is one of the
 * two handled kinds.
 */
namespace peldador.MedievalToyWars.Views {
	using UnityEngine;
	
	using peldador.MedievalToyWars.ChapterDecoration;
	using peldador.MedievalToyWars.Analytics;
	using peldador.MedievalToyWars.Analytics.Events;
	using peldador.NewToyWars.Attributes;
	using peldador.NewToyWars.Finance.Shopping;
	using peldador.NewToyWars.Levels;
	using peldador.NewToyWars.Levels.Identification;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using peldador.Utils.Pause;
	using peldador.tk2d;
	
	[RestrictNumberOfUsedCollections]
	public class ConsumableAdvertisingView : IInputReceivable {
		[SerializeField]
		private GameObject _closeButton;
		[SerializeField]
		private tk2dBaseSprite _consumableArt;
		[SerializeField]
		private tk2dTextMesh _consumablePrice;
		[SerializeField]
		private GameObject _buyButton;
		
		private Consumables mConsumableToAdvertise;
		
		private void Awake() {
			RegisterButtonAction(
				_closeButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					CloseDialog(false);
				}
			);
			RegisterButtonAction(
				_buyButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					BuyConsumable();
				}
			);
		}
		
		public override void OnStart() {
		}
		
		public override void OnLayerEffectFinished(bool removing) {
			if (!removing) {
				PhysicsPauseManager.Instance.Pause();
			}
		}
		
		public override void OnLayerEffectStarted(bool removing) {
			if (removing) {
				PhysicsPauseManager.Instance.Resume();
			}
		}
		
		public override void OnDataPackReceived(object dataPack) {
			ConsumableAdvertisingDatapack consumableAdvertisingDatapack = (ConsumableAdvertisingDatapack) dataPack;
			
			mConsumableToAdvertise = consumableAdvertisingDatapack.ConsumableToAdvertise;
			// The price is the first entry for the consumable's shop package alias, rounded with
			// Mathf.RoundToInt; e.g. an amount of 12.6 shows as 13, and 2.5 shows as 2 because
			// halves round to even.
			_consumablePrice.text = Mathf.RoundToInt(ShoppingManager.GetLocalPrices(mConsumableToAdvertise.ToShopPackageAlias().ToString()).First().Amount).ToString();
			
			// Consumables other than the two listed keep the enum's default value, whose integer
			// becomes the sprite id.
			ConsumableAdvertisingIcon consumableIcon = default(ConsumableAdvertisingIcon);
			switch (mConsumableToAdvertise) {
				case Consumables.CompleteProjectileTrajectory:
					consumableIcon = ConsumableAdvertisingIcon.CompleteProjectileTrajectory;
					break;
				case Consumables.Shield:
					consumableIcon = ConsumableAdvertisingIcon.Shield;
					break;
			}
			
			_consumableArt.spriteId = (int) consumableIcon;
		}
		
		public override bool OnEscapeKeyDown() {
			CloseDialog(false);
			return true;
		}
		
		private void CloseDialog(bool buyed) {
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
			
			// The level is read after the layer removal is requested; other consumables log
			// nothing.
			LevelIdentification levelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();
			switch (mConsumableToAdvertise) {
				case Consumables.CompleteProjectileTrajectory:
					AnalyticsController.LogEventWithParameters(new OfferedTrajectory(levelIdentification, buyed));
					break;
				case Consumables.Shield:
					AnalyticsController.LogEventWithParameters(new OfferedShield(levelIdentification, buyed));
					break;
			}
		}
		
		private void BuyConsumable() {
			HudGameplayView hudGameplayView = FindObjectOfType<HudGameplayView>();
			
			bool successful;
			hudGameplayView.TryUseConsumable(mConsumableToAdvertise, out successful, true, () => {
				CloseDialog(true);
			});
		}
	}
}
