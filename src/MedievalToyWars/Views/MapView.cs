/*
 * Runs the map screen. Awake works out the camera's scroll bounds from the tile map, builds the
 * HUD (a GUI map layer and a map-indicators layer) and subscribes to store, settings and
 * map-message events. The HUD hides while element animations play or map messages are delivered,
 * and comes back only once no animation or message is left. While it is hidden, touches are not
 * forwarded to the base view. OnStart shows a one-time king introduction and defers base.OnStart
 * until that chat's callback runs. OnDestroy removes every subscription that Awake made.
 */
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Map;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Views;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.tk2d;
using UnityEngine;
using peldador.Utils.Pause;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(CollectionsUsedByView.List)]
    public class MapView : BaseMapView
    {
		[SerializeField] private ScrollingArea _mapRoot = null;
		[SerializeField] private tk2dTileMap _tileMap = null;

		/// <summary>
		/// Loaded in Awake and kept inactive; only SetVisibilityOfHud activates it and adds it to
		/// the layer stack.
		/// </summary>
		private GameObject mGuiMapViewLayer;
        private DynamicInputReceivable mMapIndicatorsLayer;
		private Bounds _mBoundsOfMap;

		/// <summary>
		/// Starts false, so the first SetVisibilityOfHud(true) always takes effect.
		/// </summary>
		private bool mIsHudVisible;

		protected override ScrollingArea RootScrollingArea
		{
			get
			{
				return _mapRoot;
			}
		}

		protected override Bounds BoundsOfMap
		{
			get
			{
				return _mBoundsOfMap;
			}
		}

		protected override void Awake()
        {
			// The GUI layer is created hidden; it is shown only through SetVisibilityOfHud once no
			// animation or message is pending.
			mGuiMapViewLayer = ViewLoader.Instance.LoadView(ViewsNames.GuiMapView);
			mGuiMapViewLayer.SetActive(false);

			Vector3 mapSize = _tileMap.GetSize();
			Vector3 cameraSize = camera.GetOrtographicDrawingSize();
			Vector3 tileSize = _tileMap.GetScaledTileSize();
			// Despite the name, maxValues is the lower corner of the scroll range and minValues
			// the upper one. For a map 20 wide, a camera 8 wide and a tile 1 wide, x runs from
			// -20+4+0.5 = -15.5 to -4+0.5 = -3.5.
			Vector2 maxValues = new Vector2(-mapSize.x + cameraSize.x / 2 + tileSize.x / 2, -mapSize.y + cameraSize.y / 2 + tileSize.y / 2);
			Vector2 minValues = new Vector2(- cameraSize.x / 2 + tileSize.x / 2, -cameraSize.y / 2 + tileSize.y / 2);
            
			// Continuing the example, the extents are 12 and the center is -15.5+6 = -9.5, so the
			// Bounds spans -15.5 to -3.5.
			Vector2 extents = minValues - maxValues;
			_mBoundsOfMap = new Bounds(maxValues + new Vector2(extents.x / 2, extents.y / 2), extents);

			StoreView.OnCloseStore += OnCloseStore;
            SettingsView.OnCloseSettings += OnCloseSettings;

			mMapIndicatorsLayer = DynamicInputReceivable.Create("MapIndicatorsView");
            LayerManager.Instance.AddLayerOnTop(mMapIndicatorsLayer.gameObject);
			MapIndicatorManager.Initialize(mMapIndicatorsLayer, this);
            // mIsHudVisible is still false here, so the indicators layer starts hidden, matching
            // the GUI layer.
            mMapIndicatorsLayer.gameObject.SetActive(mIsHudVisible);

            MapMessageCentral.Instance.OnStartedDeliveringMessages += OnStartedDeliveringMessages;
            MapMessageCentral.Instance.OnFinishedDeliveringMessages += OnFinishedDeliveringMessages;

			base.Awake();
		}

		private void OnCloseSettings(bool restoredPurchases)
		{
			if(restoredPurchases)
			{
				PlayAnimations();
			}
		}

		private void OnCloseStore()
		{
			PlayAnimations();
		}

		public override void OnStart ()
		{
		    // The HUD is shown here only when no flag animation, element animation or map message
		    // is waiting. Otherwise it stays hidden until ElementsAnimationPlayerOnFinish or
		    // OnFinishedDeliveringMessages shows it.
		    if (!FlagAnimationSetter.Instance.HasAnyAnimationPending() && !MapElementAnimationSetter.Instance.HasAnyAnimationPending() && !MapMessageCentral.Instance.HasMessages)
            {
		        SetVisibilityOfHud(true);
		        TryToAddFirstSessionClosedTheGameOrOpenedFirstLevelListener();
			}

            SoundController.PlayMapMusic();

		    // On the first run a king chat is pushed, and base.OnStart runs only from its
		    // callback, after the introduction is marked as shown. Later runs call base.OnStart
		    // directly.
		    if (!SaveManagerAdditions.ShowedIntroduction())
			{
				GameObject kingChat = ViewLoader.Instance.LoadView(ViewsNames.KingChatView);
				KingChatDatapack datapack = new KingChatDatapack(LocalizationManager.GetText("KING", "FIRST_INTRODUCTION"), () =>
				{
					SaveManagerAdditions.SetShowedIntroduction(true);
					base.OnStart();
				});
				LayerManager.Instance.AddLayerOnTop(kingChat, true, datapack);
			}
			else
			{
				base.OnStart();
			}
		}

        public override bool OnTouch(Vector3 screenPosition,
                                     InputManager.TouchPhases touchPhase,
                                     int fingerId)
        {
            // While the HUD is hidden, touches return true without reaching the base view, so the
            // map cannot be used during animations or messages.
            if (mIsHudVisible)
            {
                return base.OnTouch(screenPosition, touchPhase, fingerId);
            }

            return true;
        }

		private void SetVisibilityOfHud(bool isVisible)
        {
            // Skipping unchanged states keeps repeated calls from adding or removing the GUI layer
            // a second time.
            if (mIsHudVisible != isVisible)
            {
                mIsHudVisible = isVisible;

                if (mGuiMapViewLayer != null)
                {
                    mGuiMapViewLayer.SetActive(isVisible);

                    if (isVisible)
                    {
                        LayerManager.Instance.AddLayerOnTop(mGuiMapViewLayer);
                    }
                    else
                    {
                        LayerManager.Instance.RemoveLayer(mGuiMapViewLayer);
                    }
                }

                mMapIndicatorsLayer.gameObject.SetActive(isVisible);
            }
        }

        private void TryToAddFirstSessionClosedTheGameOrOpenedFirstLevelListener()
        {
            // The listener is created only while the save data says the event has not yet been
            // broadcast.
            if (!SaveManagerAdditions.BroadcastedFirstSessionClosedTheGameOrOpenedLevel())
            {
                FirstSessionClosedTheGameOrOpenedFirstLevelListener.Create();
            }
        }

        protected override void ElementsAnimationPlayerOnStart(Type elementType)
        {
            SetVisibilityOfHud(false);
        }

        protected override void ElementsAnimationPlayerOnFinish(AnimationPlayer animationPlayer, Type elementType)
        {
		    // The HUD returns only when no level animation player is left in
		    // mLevelAnimationPlayers and no map message is queued.
		    if (mLevelAnimationPlayers.Count == 0 && !MapMessageCentral.Instance.HasMessages)
		    {
		        SetVisibilityOfHud(true);
                TryToAddFirstSessionClosedTheGameOrOpenedFirstLevelListener();
            }

            base.ElementsAnimationPlayerOnFinish(animationPlayer, elementType);
		}

        private void OnStartedDeliveringMessages(BaseMessageCentral messageCentral)
        {
            SetVisibilityOfHud(false);
        }

        private void OnFinishedDeliveringMessages(BaseMessageCentral messageCentral)
        {
            SetVisibilityOfHud(true);
            TryToAddFirstSessionClosedTheGameOrOpenedFirstLevelListener();
        }

		#region Events

		protected override void OnLevelShortcutClicked(GameObject gameObject)
		{
		    SoundController.PlayFlagClick();
            
            // The first flag click clears the pending flag instruction.
            if (SaveManagerAdditions.NeedsToInstructFlag())
            {
                SaveManagerAdditions.SetNeedsToInstructFlag(false);
            }

			base.OnLevelShortcutClicked(gameObject);
			ConsumableAdvertisingManager.InitiateAdvertisingLogic();
       		RetryCounters.LevelRetryCounter.ClearAllCounters();
		}

        protected override void OnAfterLoadingLevel()
        {
            SoundController.PlayGameStart();
        }

		#endregion

		#region Destroy

		/// <summary>
		/// Detaches from the static store and settings events and from the message central
		/// singleton, mirroring Awake.
		/// </summary>
		protected override void OnDestroy ()
		{
			StoreView.OnCloseStore -= OnCloseStore;
            SettingsView.OnCloseSettings -= OnCloseSettings;

            MapMessageCentral.Instance.OnStartedDeliveringMessages -= OnStartedDeliveringMessages;
            MapMessageCentral.Instance.OnFinishedDeliveringMessages -= OnFinishedDeliveringMessages;
			
			base.OnDestroy ();
		}

		#endregion
	}
}
