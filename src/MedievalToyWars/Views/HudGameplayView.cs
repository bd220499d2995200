using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	/// <summary>
	/// The in-level HUD: the shots left in the level's queue with the next one framed by the
	/// selector, the consumables bar, the diamond counter, and the pause, store and restart
	/// buttons. It needs a HudGameplayDatapack.
	/// </summary>
	public class HudGameplayView : IInputReceivable
	{
		#region Variables

		[SerializeField]
		private CurrencyCounter _diamondsCurrencyCounter;

		[SerializeField]
		private ConsumablesBar _consumablesBar;

		/// <summary>
		/// Frames the first slot of the queue, where the next shot sits.
		/// </summary>
		[SerializeField]
		private GameObject _ammunitionSelector;

		/// <summary>
		/// Holds the demo ammunitions of the queue, side by side from its origin.
		/// </summary>
		[SerializeField]
		private GameObject _ammunitionsContainer;

		[SerializeField]
		private GameObject _pauseButton;

		[SerializeField]
		private GameObject _storeButton;

		[SerializeField]
		private RestartButton _restartButton;

		private static readonly Dictionary<Type, DemoAmmunitionsPrefabs> DEMO_AMMUNITIONS_PREFABS = new Dictionary<Type, DemoAmmunitionsPrefabs>
		{
			{ typeof(RockAmmunition), DemoAmmunitionsPrefabs.DemoRock },
			{ typeof(BombAmmunition), DemoAmmunitionsPrefabs.DemoBomb },
			{ typeof(FireBombAmmunition), DemoAmmunitionsPrefabs.DemoFireBomb }
		};

		private BallisticLevelController mBallisticLevelController;

		/// <summary>
		/// The shots left, the next one first.
		/// </summary>
		private List<DemoAmmunition> mDemoAmmunitions = new List<DemoAmmunition>();

		/// <summary>
		/// Each consumable can be used once in a level.
		/// </summary>
		private List<Consumables> mUsedConsumables = new List<Consumables>();

		#endregion Variables

		#region Properties

		public CurrencyCounter DiamondsCurrencyCounter
		{
			get { return _diamondsCurrencyCounter; }
		}

		#endregion Properties

		#region Unity methods

		private void Awake()
		{
			RegisterButtonAction(_pauseButton.name, gameobject => { }, gameobject => OpenPause());
			RegisterButtonAction(_storeButton.name, gameobject => { }, gameobject =>
			{
				StoreView.BeginShowing(new StoreDatapack(StoreTabs.Gems, OpenStoreIntent.FromGameplayButton));
			});
			RegisterButtonAction(_restartButton.name, gameobject => { }, gameobject => Restart());
		}

		private void OnDestroy()
		{
			if (mBallisticLevelController != null)
			{
				mBallisticLevelController.CannonShot -= OnCannonShot;
				mBallisticLevelController.OnEndGame -= OnEndGame;
			}
		}

		#endregion Unity methods

		#region Override methods

		/// <summary>
		/// The consumables bar has collected its icons by now, so their buttons are registered here.
		/// </summary>
		public override void OnDataPackReceived(object dataPack)
		{
			mBallisticLevelController = ((HudGameplayDatapack)dataPack).BallisticLevelController;
			mBallisticLevelController.CannonShot += OnCannonShot;
			mBallisticLevelController.OnEndGame += OnEndGame;

			foreach (ConsumableIcon consumableIcon in _consumablesBar.ConsumablesIcons)
			{
				Consumables consumable = consumableIcon.ConsumableType;
				RegisterButtonAction(consumableIcon.gameObject.name, gameobject => { }, gameobject =>
				{
					bool used;
					TryUseConsumable(consumable, out used, true);
				});
			}
			RefreshConsumables();

			CreateDemoAmmunitions();
		}

		/// <summary>
		/// Escape (the back button) pauses the level.
		/// </summary>
		public override bool OnEscapeKeyDown()
		{
			OpenPause();
			return true;
		}

		#endregion Override methods

		#region Consumables

		/// <summary>
		/// Buys the consumable with diamonds, which applies its effect, when it can still be used in
		/// this level: once per level, and the shield only where something can be shielded. With
		/// offerPurchase, too few diamonds offer a video or the store instead; a purchase made after
		/// a video calls onUsed later, with used already returned false.
		/// </summary>
		public void TryUseConsumable(Consumables consumable, out bool used, bool offerPurchase, Action onUsed = null)
		{
			bool bought = false;

			if (CanUseConsumable(consumable))
			{
				ShoppingManagerExtensions.TryBuyItWithDiamonds(this, consumable.ToShopPackageAlias().ToString(), offerPurchase, offerPurchase, () =>
				{
					bought = true;
					OnConsumableUsed(consumable);

					if (onUsed != null)
					{
						onUsed();
					}
				}, SoundController.PlayClickFailSound);
			}
			else
			{
				SoundController.PlayClickFailSound();
			}

			used = bought;
		}

		/// <summary>
		/// Shows the available consumables, dimming those that cannot be used any more.
		/// </summary>
		public void RefreshConsumables()
		{
			_consumablesBar.Refresh();

			foreach (ConsumableIcon consumableIcon in _consumablesBar.ConsumablesIcons)
			{
				consumableIcon.CanUse = CanUseConsumable(consumableIcon.ConsumableType);
			}
		}

		/// <summary>
		/// A copy of the bar, as it is now, under parent at the bar's place.
		/// </summary>
		public ConsumablesBar CloneConsumablesBar(Transform parent)
		{
			ConsumablesBar consumablesBar = (ConsumablesBar)Instantiate(_consumablesBar);
			PlaceClone(consumablesBar.transform, _consumablesBar.transform, parent);
			return consumablesBar;
		}

		private bool CanUseConsumable(Consumables consumable)
		{
			if (mUsedConsumables.Contains(consumable))
			{
				return false;
			}
			return consumable != Consumables.Shield || FindObjectsOfType<Shielded>().Length > 0;
		}

		/// <summary>
		/// A consumable bought once, from an offer for example, stays available in the bar.
		/// </summary>
		private void OnConsumableUsed(Consumables consumable)
		{
			mUsedConsumables.Add(consumable);
			SaveManagerAdditions.SetConsumableAvailable(consumable, true);
			RefreshConsumables();
		}

		/// <summary>
		/// Reports each consumable used in this level with how the level went.
		/// </summary>
		private void LogUsedConsumables(UsedConsumable.OutcomeValues outcome)
		{
			foreach (Consumables consumable in mUsedConsumables)
			{
				AnalyticsController.LogEventWithParameters(new UsedConsumable(consumable, mBallisticLevelController.LevelIdentification, outcome));
			}
		}

		#endregion Consumables

		#region Ammunitions

		/// <summary>
		/// Copies of the selector and of the next shot's demo ammunition under parent, at their
		/// places.
		/// </summary>
		public void CloneAmmunitionAndSelector(out GameObject selector, out DemoAmmunition ammunition, Transform parent)
		{
			selector = (GameObject)Instantiate(_ammunitionSelector);
			PlaceClone(selector.transform, _ammunitionSelector.transform, parent);

			ammunition = (DemoAmmunition)Instantiate(mDemoAmmunitions[0]);
			PlaceClone(ammunition.transform, mDemoAmmunitions[0].transform, parent);
		}

		private void CreateDemoAmmunitions()
		{
			foreach (var ammunition in mBallisticLevelController.LevelData.AmmunitionsQueue)
			{
				DemoAmmunition demoAmmunition = PopDemoAmmunition(DEMO_AMMUNITIONS_PREFABS[ammunition.GetType()]);
				demoAmmunition.transform.parent = _ammunitionsContainer.transform;
				demoAmmunition.transform.localPosition = GetSlotPosition(mDemoAmmunitions.Count);
				demoAmmunition.SetSelected(mDemoAmmunitions.Count == 0);
				demoAmmunition.RestoreScale();
				mDemoAmmunitions.Add(demoAmmunition);
			}
		}

		/// <summary>
		/// The fired shot leaves the queue, the others slide one slot toward the selector over
		/// TIME_TO_MOVE_BOMBS, and the new first is selected with a bounce. With no shot left the
		/// selector hides.
		/// </summary>
		private void OnCannonShot(int numberOfRemainingShots)
		{
			mDemoAmmunitions[0].Remove();
			mDemoAmmunitions.RemoveAt(0);

			for (int i = 0; i < mDemoAmmunitions.Count; i++)
			{
				GameobjectLocalPositionAnimation moveAnimation = new GameobjectLocalPositionAnimation(new float[] { GameConstants.TIME_TO_MOVE_BOMBS }, new ValueType[] { GetSlotPosition(i) }, mDemoAmmunitions[i].transform.localPosition, false);
				CodeAnimationManager.Instance.ActivateAnimation(moveAnimation, new object[] { mDemoAmmunitions[i].gameObject }, false);
			}

			if (mDemoAmmunitions.Count > 0)
			{
				mDemoAmmunitions[0].SetSelected(true);
				tk2dBaseSprite selectedSprite = mDemoAmmunitions[0].ActiveSprite;
				Tk2dSpriteScaleAnimation selectAnimation = new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetTimes(), GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetScales(), selectedSprite.scale);
				CodeAnimationManager.Instance.ActivateAnimation(selectAnimation, new object[] { selectedSprite }, false);
			}

			_ammunitionSelector.SetActive(mDemoAmmunitions.Count > 0);
		}

		/// <summary>
		/// Slots are one selector width apart; the selected slot sits in front.
		/// </summary>
		private Vector3 GetSlotPosition(int slot)
		{
			return new Vector3(slot * _ammunitionSelector.GetSize().x, 0f, slot == 0 ? GameConstants.Z_POSITION_OF_SELECTED_BOMB : GameConstants.Z_POSITION_OF_DESELECTED_BOMB);
		}

		/// <summary>
		/// The demo ammunitions pools, one per prefab, are made on first use.
		/// </summary>
		private static DemoAmmunition PopDemoAmmunition(DemoAmmunitionsPrefabs demoAmmunitionPrefab)
		{
			return PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<DemoAmmunition>(demoAmmunitionPrefab.ToString(),
			                                                                                 Folders.Prefabs + "/" + SpecialFolders.Ammunitions + "/" + demoAmmunitionPrefab,
			                                                                                 GameConstants.DESELECTED_BOMB_POOL_SIZE);
		}

		#endregion Ammunitions

		#region Private methods

		private void OpenPause()
		{
			GameObject pauseView = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pauseView, true, mBallisticLevelController);
		}

		/// <summary>
		/// Restarting counts as a retry of the level.
		/// </summary>
		private void Restart()
		{
			LogUsedConsumables(UsedConsumable.OutcomeValues.GameRetry);
			RetryCounters.CountOnLevelRetry(mBallisticLevelController.LevelIdentification);
			LoadingManager.LoadAnotherScene(Application.loadedLevelName);
		}

		private void OnEndGame(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
		{
			if (!won)
			{
				LogUsedConsumables(UsedConsumable.OutcomeValues.GameLose);
			}
			else if (numberOfStars == NumberOfStars.Three)
			{
				LogUsedConsumables(UsedConsumable.OutcomeValues.GameWin3Stars);
			}
			else if (numberOfStars == NumberOfStars.Two)
			{
				LogUsedConsumables(UsedConsumable.OutcomeValues.GameWin2Stars);
			}
			else
			{
				LogUsedConsumables(UsedConsumable.OutcomeValues.GameWin1Star);
			}
		}

		private static void PlaceClone(Transform clone, Transform original, Transform parent)
		{
			clone.parent = parent;
			clone.position = original.position;
			clone.rotation = original.rotation;
		}

		#endregion Private methods
	}
}
