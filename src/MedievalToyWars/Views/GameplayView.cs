/*
 * Builds and runs the gameplay screen for the current level. Awake finds the level identity and
 * loads its textures. It connects the ballistic level controller, the aim listener and the child
 * cannon, builds a trajectory drawer with its modifiers, creates the shared dynamic layer and
 * loads the HUD view. OnStart then pushes the aim listener, the dynamic layer and the HUD onto the
 * layer stack, and it may open one tutorial or consumable advertisement. When the controller
 * reports the end of the game, the HUD is removed and a LevelEndedView layer is added. OnDestroy
 * undoes the event subscriptions and input registrations made in Awake and OnStart.
 */
using System;
using UnityEngine;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.TrajectoryDrawers;
using peldador.MedievalToyWars.Serializables.Actions;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Levels.TrajectoryCalculators;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Text;

namespace peldador.MedievalToyWars.Views
{
	[RequireComponent(typeof(AimListener))]
	[RestrictNumberOfUsedCollections(collectionLimit: 3)]
	public class GameplayView : IInputReceivable
	{
		#region Properties

		#region DynamicLayer

		/// <summary>
		/// Static so that other code can reach the gameplay dynamic layer through DynamicLayer.
		/// Each Awake replaces it with a newly created instance.
		/// </summary>
		private static DynamicInputReceivable _sDynamicLayer;

		public static DynamicInputReceivable DynamicLayer
		{
			get
			{
				return _sDynamicLayer;
			}
		}

		#endregion DynamicLayer

		#endregion Properties

		#region Variables

		private AimListener mAimListener;

		private BallisticLevelController mBallisticLevelController;

		private GameObject mHudGameplayViewLayer;

		private LevelIdentification mCurrentLevelIdentification;

		/// <summary>
		/// Last ammunition type reported by the controller. It is null until the first selection,
		/// and it picks the aiming sound.
		/// </summary>
		private Type mSelectedAmmunitionType;

		#endregion Variables

		#region Unity methods

		private void Awake()
		{
			var layerSlice = this.GetComponentInChildren<LayerSlice>();
			this.mCurrentLevelIdentification = LevelNameProcessor.GetCurrentLevelIdentification();
			GameplayTextureLoader.LoadGameplayTextures(mCurrentLevelIdentification);
			this.mBallisticLevelController = this.GetComponent<BallisticLevelController>();
			this.mBallisticLevelController.AmmunitionSelected += OnAmmunitionSelected;
			this.mBallisticLevelController.OnEndGame += LevelEnded;
			this.mAimListener = this.GetComponent<AimListener>();
			this.mAimListener.IntervalToDrawTrajectory = GameConstants.INTERVAL_TO_DRAW_TRAJECTORY;
			var bombCannon = this.GetComponentInChildren<Cannon>();
			bombCannon.OnStartAiming += CannonOnStartAiming;
			bombCannon.OnFire += CannonOnFire;
			this.mAimListener.SelectedCannon = bombCannon;
			// The drawer lives on its own new GameObject. The size, animation and color modifiers
			// are added to that same object and initialized with the controller and/or cannon.
			var trajectoryDrawerContainer = new GameObject("TrajectoryDrawer");
			TexturedLineRendererTrajectoryDrawer trajectoryDrawer = trajectoryDrawerContainer.AddComponent<TexturedLineRendererTrajectoryDrawer>();
			trajectoryDrawer.ZPosition = 8.45f;
			trajectoryDrawer.Material = Resources.Load<Material>(SpecialFolders.Materials + "/" + GameConstants.MATERIAL_LINE_RENDERER_TRAJECTORY);
			trajectoryDrawer.EndingWidth = GameConstants.ENDING_SIZE_LINE_RENDERER_TRAJECTORY;
			trajectoryDrawer.StartColorUnavailable = GameConstants.STARTING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY;
			trajectoryDrawer.EndColorUnavailable = GameConstants.ENDING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY;
			trajectoryDrawer.Initialize(mBallisticLevelController);
			trajectoryDrawerContainer.AddComponent<TrajectorySizeModifier>().Initialize(mBallisticLevelController);
			trajectoryDrawerContainer.AddComponent<TrajectoryAnimationModifier>().Initialize(mBallisticLevelController, bombCannon);
			trajectoryDrawerContainer.AddComponent<TrajectoryColorModifier>().Initialize(bombCannon);
			mAimListener.TrajectoryDrawer = trajectoryDrawer;
			mAimListener.TrajectoryCalculator = new ParaboleVertexTrajectoryCalculator();
			mAimListener.TrajectoryDelimiter = new BasicTrajectoryDelimiter();
			// Maps the cannon's bomb exit offset to a touch offset. x is only scaled, while the
			// scaled y is clamped to the minimum and maximum. For example, with a y multiplier of
			// 2 and limits of 1 to 3, a y of 2 gives 4, which is clamped to 3.
			mAimListener.TouchOffsetGenerator = (bombExitOffset) => new Vector2(bombExitOffset.x * GameConstants.X_TOUCH_POINT_MULTIPLIER, Mathf.Clamp(bombExitOffset.y * GameConstants.Y_TOUCH_POINT_MULTIPLIER, GameConstants.Y_TOUCH_POINT_MINIMUM, GameConstants.Y_TOUCH_POINT_MAXIMUM));
			RestartAdvisor.ClearAdvise();
			// The dynamic layer gets a PausableBehaviourGroup component added to it.
			_sDynamicLayer = DynamicInputReceivable.Create();
			_sDynamicLayer.gameObject.AddComponent<PausableBehaviourGroup>();

			//Tremble Effect
			var trembleEffect = this.gameObject.AddComponent<TrembleEffect>();
			// Shakes both the view's LayerSlice and the dynamic layer, so effects on either layer
			// tremble together.
			trembleEffect.ParentsToShake = new GameObject[]
			{
				layerSlice.gameObject,
				_sDynamicLayer.UniqueLayer.gameObject
			};

			AnalyticsController.ListenToLevelController(mBallisticLevelController, mCurrentLevelIdentification);

			// The HUD is only loaded here. OnStart adds it as a layer, with a data pack holding
			// the level controller.
			this.mHudGameplayViewLayer = ViewLoader.Instance.LoadView(ViewsNames.HudGameplayView);
		}

		private void OnAmmunitionSelected(Type ammunitionType)
		{
			// Stores the type so CannonOnStartAiming can play the sound for the current
			// ammunition.
			this.mSelectedAmmunitionType = ammunitionType;
		}

		private void CannonOnStartAiming(Cannon cannon)
		{
			SoundController.PlayCannonStartAiming(this.mSelectedAmmunitionType);
		}

		private void CannonOnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
		{
			SoundController.PlayCannonShot(ammunition);
		}

		private void LevelEnded(bool won, NumberOfStars? numberOfStars, LevelIdentification nextLevelToGo)
		{
			// The HUD layer is removed before the level-ended layer is added on top.
			LayerManager.Instance.RemoveLayer(this.mHudGameplayViewLayer, false, true);
			// Passes the outcome, the optional star count, the finished level and the level to go
			// to next.
			var levelEndedDataPack = new LevelEndedDatapack(won, numberOfStars, this.mBallisticLevelController.LevelIdentification, nextLevelToGo);
			var levelEndedView = PoolManager.Instance.PopWithoutPoolElement<LevelEndedView>().gameObject;
			LayerManager.Instance.AddLayerOnTop(levelEndedView, true, levelEndedDataPack);
		}

		#endregion Unity methods

		#region Override methods

		public override void OnStart()
		{
			SoundController.PlayGameplayMusic(this.mCurrentLevelIdentification);
			// The aim listener is registered before the dynamic and HUD layers are added above it.
			LayerManager.Instance.RegisterInputReceivableOnTop(this.mAimListener);
			LayerManager.Instance.AddLayerOnTop(_sDynamicLayer.gameObject);
			LayerManager.Instance.AddLayerOnTop(this.mHudGameplayViewLayer, false, new HudGameplayDatapack(this.mBallisticLevelController));

			EvaluateCounters();
		}

		private void EvaluateCounters()
		{
			// The three retry counters decide which tutorial or advertisement may appear for this
			// attempt.
			bool showComplexTrajectoryTutorial = RetryCounters.LevelRetryCounter.IsCounterReached("COMPLETE_PROJECTILE_TRAJECTORY_COUNTER");
			bool showShieldTutorial = RetryCounters.LevelRetryCounter.IsCounterReached("SHIELD_COUNTER");
			bool showAdvertising = RetryCounters.LevelRetryCounter.IsCounterReached(RetryCounters.LevelCountersAliases.CONSUMABLE_ADVERTISING_COUNTER);

			PlayTutorialAction playTutorialAction = null;
			var levelStartedActions = this.mBallisticLevelController.LevelData.OnLevelStartedActions;
			if (levelStartedActions != null)
			{			
				var storedAction = levelStartedActions.First(action => action is PlayTutorialAction);
				if (storedAction != null)
				{
					playTutorialAction = (PlayTutorialAction)storedAction;
				}
			}

			// If the level's own start actions hold a tutorial that still needs to play, no
			// consumable tutorial or advertisement is chosen here.
			if (playTutorialAction == null || !playTutorialAction.NeedsToPlayTutorial)
			{
				Tutorials? tutorialToPlay = null;
				var shieldedGroups = FindObjectsOfType<Shielded>();
				int numberOfShieldedGroups = shieldedGroups.Length;
				// The shield tutorial wins over the trajectory tutorial. It needs the tutorial to
				// be pending, its retry counter to be reached, and at least one Shielded object in
				// the scene.
				if (TutorialManager.NeedsToPlayTutorial(Tutorials.SoldierShield) && showShieldTutorial && numberOfShieldedGroups > 0)
				{
					tutorialToPlay = Tutorials.SoldierShield;
				}
				else if (TutorialManager.NeedsToPlayTutorial(Tutorials.CompleteProjectileTrajectory) && showComplexTrajectoryTutorial)
				{
					tutorialToPlay = Tutorials.CompleteProjectileTrajectory;
				}
				if (tutorialToPlay.HasValue)
				{
					PlayConsumableTutorial(tutorialToPlay.Value);
				}
				else if (showAdvertising && ConsumableAdvertisingManager.CanMakeAdvertising(mCurrentLevelIdentification))
				{
					// The advertisement is used only when no tutorial was chosen and both the
					// counter and the manager allow it. The number of shielded groups is passed in
					// to help pick the consumable.
					Consumables consumableToAdvertise = ConsumableAdvertisingManager.GetConsumableToAdvertise(mCurrentLevelIdentification, numberOfShieldedGroups);
					GameObject advertisingView = ViewLoader.Instance.LoadView(ViewsNames.ConsumableAdvertisingView);
					LayerManager.Instance.AddLayerOnTop(advertisingView, true, new ConsumableAdvertisingDatapack(consumableToAdvertise));
				}
			}
		}

		private void PlayConsumableTutorial(Tutorials tutorialToPlay)
		{
			GameObject tutorialView = ViewLoader.Instance.LoadView(ViewsNames.TutorialView);
			LayerManager.Instance.AddLayerOnTop(tutorialView, true, new TutorialDatapack(tutorialToPlay));
		}

		private void OnDestroy()
		{
			// These unsubscriptions mirror the ones in Awake.
			this.mBallisticLevelController.AmmunitionSelected -= OnAmmunitionSelected;

			this.mBallisticLevelController.OnEndGame -= LevelEnded;
			// Unsubscribes through the aim listener's SelectedCannon, which Awake set to the
			// cannon that received the subscriptions.
			this.mAimListener.SelectedCannon.OnStartAiming -= CannonOnStartAiming;
			this.mAimListener.SelectedCannon.OnFire -= CannonOnFire;

			AnalyticsController.UnlistenToLevelController(mBallisticLevelController);

			LayerManager.Instance.UnregisterInputReceivable(_sDynamicLayer);
			LayerManager.Instance.UnregisterInputReceivable(this.mAimListener);
		}

		#endregion Override methods
	}
}
