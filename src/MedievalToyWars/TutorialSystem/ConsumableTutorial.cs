/*
 * Runs a tutorial that teaches the use of one consumable, either the shield or the complete
 * projectile trajectory. The sibling TutorialAnimation's Play raises AnimationStarted, which
 * clones the HUD consumables bar into this tutorial's layer and points a hand at the target icon.
 * OnFirstFrame and OnShieldAppear are public hooks that reset or use the icon and fade the hand in
 * or out. When OK is pressed, the player is credited diamonds equal to the consumable's price and
 * the tutorial is marked as played. The target icon then becomes the only enabled button, and
 * pressing it uses the consumable through the HUD and closes the dialog.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.TutorialSystem
{
	[DisallowMultipleComponent]
	[RequireComponent(typeof(TutorialAnimation))]
	public class ConsumableTutorial : MonoBehaviour
	{
		private TutorialAnimation mTutorialAnimation;
		private HudGameplayView mHudGameplayView;
		private TutorialView mTutorialView;
		[SerializeField] private TutorialHand _tutorialHand;

		private ConsumablesBar mConsumablesBar;
		private ConsumableIcon mTargetedConsumableIcon;

		private void Awake()
		{
			mTutorialAnimation = GetComponent<TutorialAnimation>();
			mTutorialAnimation.AnimationStarted += AnimationStarted;
			mHudGameplayView = FindObjectOfType<HudGameplayView>();
			mTutorialView = FindObjectOfType<TutorialView>();
			// Plain assignment replaces any OK handler already set on the shared TutorialView
			// rather than adding another.
			mTutorialView.OnOkClicked = () => OnTutorialOkClicked();
			// The hand stays hidden until AnimationStarted has a cloned bar to point at.
			_tutorialHand.gameObject.SetActive(false);
		}
		
		private void AnimationStarted(TutorialAnimation tutorial)
		{
			// Shield is the fallback for any other TutorialToPlay value, and such values log no
			// analytics event.
			var consumableType = Consumables.Shield;

			LevelIdentification currentLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();

			switch (mTutorialAnimation.TutorialToPlay)
			{
				case Tutorials.SoldierShield:
					consumableType = Consumables.Shield;
					AnalyticsController.LogEventWithParameters(new ActivatedShieldTutorial(currentLevelIdentification));
					break;
				
				case Tutorials.CompleteProjectileTrajectory:
					consumableType = Consumables.CompleteProjectileTrajectory;
					AnalyticsController.LogEventWithParameters(new ActivatedCompleteTrajectoryTutorial(currentLevelIdentification));
					break;
			}

			// The consumable is marked available before RefreshConsumables, so the refresh, and
			// the clone taken from it, see it.
			SaveManagerAdditions.SetConsumableAvailable(consumableType, true);
			var layerSlice = GetComponentInParent<LayerSlice>();

			mHudGameplayView.RefreshConsumables();

			mConsumablesBar = mHudGameplayView.CloneConsumablesBar(layerSlice.transform);
			// Keeps the bar's x and y but places it one unit lower on z than this tutorial object.
			mConsumablesBar.transform.position = new Vector3(mConsumablesBar.transform.position.x, mConsumablesBar.transform.position.y, transform.position.z - 1);

			mTargetedConsumableIcon = mConsumablesBar.GetConsumableButton(consumableType);

			// Input is switched off by game object name for every cloned icon, so none responds
			// until the OK handler enables the target.
			foreach (var consumableIcon in  mConsumablesBar.ConsumablesIcons)
				mTutorialView.SetInputStateOnComponent(consumableIcon.gameObject.name, false);

			_tutorialHand.gameObject.SetActive(true);
			_tutorialHand.transform.parent = mConsumablesBar.transform.parent;
		}

		public void OnFirstFrame()
		{
			mTargetedConsumableIcon.Unuse();
			// The hand sits 0.01 lower on z than the icon, directly over it.
			_tutorialHand.transform.position = new Vector3(mTargetedConsumableIcon.transform.position.x, mTargetedConsumableIcon.transform.position.y, mTargetedConsumableIcon.transform.position.z - 0.01f);
			_tutorialHand.SetFadingInAnimation(GameConstants.TUTORIAL_HAND_FADE_IN_TIME);
		}

		public void OnShieldAppear()
		{
			mTargetedConsumableIcon.Use();
			_tutorialHand.SetFadingOutAnimation(GameConstants.TUTORIAL_HAND_FADE_OUT_TIME);
		}

		private void OnTutorialOkClicked()
		{
			mTargetedConsumableIcon.Unuse();

			mTutorialAnimation.Stop();
			mTutorialView.RemovePanels();

			// The reward is the first entry of the local price list for the consumable's shop
			// package. For example, a price of 30 raises the diamond balance by 30.
			ShopPackages consumablesAlias = mTargetedConsumableIcon.ConsumableType.ToShopPackageAlias();
			Price priceInDiamonds = ShoppingManager.GetLocalPrices(consumablesAlias.ToString()).First();
			CurrencyManager.Instance.AddValue(TypeOfCurrencies.Diamonds.ToString(),priceInDiamonds.Amount);

			TutorialManager.SetNeedsToPlayTutorial(mTutorialAnimation.TutorialToPlay, false);

			_tutorialHand.SetIndicatingAnimation(GameConstants.TUTORIAL_HAND_STAYED_ALPHA_TIME, GameConstants.TUTORIAL_HAND_TRANSITION_ALPHA_TIME);
			// Input state and the button action are both looked up by game object name, so the
			// rename must come before the two calls that follow.
			mTargetedConsumableIcon.gameObject.name = "BuyConsumableDemo";
			mTutorialView.SetInputStateOnComponent(mTargetedConsumableIcon.gameObject.name, true);

			mTutorialView.RegisterButtonAction(mTargetedConsumableIcon.gameObject.name, delegate { }, delegate(GameObject gameobject)
			{
				bool wasUsed;
				mHudGameplayView.TryUseConsumable(mTargetedConsumableIcon.ConsumableType, out wasUsed, false);

				mTutorialView.CloseDialog();
			});
		}

		private void OnDestroy()
		{
			// Unsubscribes so the TutorialAnimation keeps no handler pointing at this destroyed
			// component.
			mTutorialAnimation.AnimationStarted -= AnimationStarted;
		}

	}
}
