    /*
     * A scrollable map view collects its level and map-element shortcuts on Awake, loads them on
     * start, and plays their pending unlock animations before delivering queued map messages.
     * Level (flag) animations run first; when that first batch finishes, the pending map-element
     * animations start, and once no animation player is left in the list, the messages are
     * delivered at most once. A shortcut gets a click action only when the save data marks it
     * available or visible: a level click loads that level's scene, an element click calls the
     * element's own handler, and both raise events. Focus jumps the scrolling root to a point
     * clamped to the map bounds, while FocusWithVelocity moves it there at constant speed across
     * Update frames and swallows touches until it arrives. Subclasses supply the scrolling area,
     * the bounds and the after-load callback.
     */
    using System;
    using peldador.NewToyWars.Levels;
    using peldador.NewToyWars.Levels.Identification;
    using peldador.NewToyWars.Loading;
    using peldador.NewToyWars.Map;
    using peldador.NewToyWars.Messaging;
    using peldador.Utils;
    using peldador.Utils.LayerSystem;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Object = UnityEngine.Object;

    namespace peldador.NewToyWars.Views
    {
        public abstract class BaseMapView : IInputReceivable, IMap
        {
            public event BaseMapViewLevelShortcutClickedHandler OnLevelShortcutClick;

            public event BaseMapViewMapElementClickedHandler OnMapElementClick;

            /// <summary>
            /// Map elements found in OnStart with a pending animation. They play right away when no
            /// level is pending, or after the first level batch ends, and the list is then cleared
            /// so the batch cannot start twice.
            /// </summary>
            private List<MapElementShortcut> mStartingMapElementsToPlayAnimation;

            /// <summary>
            /// Level shortcuts found in OnStart with a pending flag animation; they form the first
            /// batch played.
            /// </summary>
            private List<LevelShortcut> mStartingLevelShortcutsToPlayAnimation;

            /// <summary>
            /// Callback passed to FocusWithVelocity, run by Update on the first frame in which the
            /// elapsed time has reached the time to arrive.
            /// </summary>
            private Action mOnArriveAction;

            /// <summary>
            /// True while Update is moving the root; OnTouch consumes every touch during this time.
            /// </summary>
            private bool mIsApplyingVelocity;

            /// <summary>
            /// Set in Awake and cleared by the first level batch's finish handler, or by
            /// StartPlayingFirstAnimations when no level is pending. This makes only the first
            /// level batch chain the map-element batch, not later PlayAnimations calls.
            /// </summary>
            private bool mIsFirstTimePlayingFlagAnimations;

            /// <summary>
            /// Guard that limits message delivery to once per view instance.
            /// </summary>
            private bool mAlreadyDeliveredMessages;

            private float mElapsedTime;

            private float mTimeToArrive;

            /// <summary>
            /// Displacement divided by the travel time, in local units per second.
            /// </summary>
            private Vector2 mVelocityVector;

            /// <summary>
            /// Players that are currently running. Finish handlers remove them, and messages are
            /// delivered when the list becomes empty.
            /// </summary>
            protected List<AnimationPlayer> mLevelAnimationPlayers = new List<AnimationPlayer>();

            /// <summary>
            /// Keyed by identification. Dictionary.Add throws in Awake if two children share an
            /// identification.
            /// </summary>
            private Dictionary<MapElementIdentification, MapElementShortcut> mMapElementsDictionary =
                new Dictionary<MapElementIdentification, MapElementShortcut>();

            private Dictionary<LevelIdentification, LevelShortcut> mLevelShortcutDictionary =
                new Dictionary<LevelIdentification, LevelShortcut>();

            /// <summary>
            /// Dictionary indexer: throws KeyNotFoundException for an identification that is not on
            /// this map.
            /// </summary>
            public LevelShortcut this[LevelIdentification levelIdentification]
            {
                get { return this.mLevelShortcutDictionary[levelIdentification]; }
            }

            public MapElementShortcut this[MapElementIdentification mapElementIdentification]
            {
                get { return this.mMapElementsDictionary[mapElementIdentification]; }
            }

            protected abstract ScrollingArea RootScrollingArea { get; }

            protected abstract Bounds BoundsOfMap { get; }

            /// <summary>
            /// Registers every shortcut, including those under inactive children (the true
            /// argument), gives each a back-reference to this map, and then centres on the flag the
            /// save data asks to focus.
            /// </summary>
            protected virtual void Awake()
            {
                UnlockAdvisor.IsPending = false;
                this.mIsFirstTimePlayingFlagAnimations = true;
                foreach (var levelShortcut in this.GetComponentsInChildren<LevelShortcut>(true))
                {
                    this.mLevelShortcutDictionary.Add(levelShortcut.Identification, levelShortcut);
                    levelShortcut.Map = this;
                }

                foreach (var mapElementShortcut in this.GetComponentsInChildren<MapElementShortcut>(true))
                {
                    this.mMapElementsDictionary.Add(mapElementShortcut.Identification, mapElementShortcut);
                    mapElementShortcut.Map = this;
                }

                var levelIdentification = SaveManager.GetFlagToFocus();
                // The saved flag has to belong to this map; if it does not, the lookup throws and
                // the initial focus is skipped.
                var levelToFocus = this.mLevelShortcutDictionary[levelIdentification];
                this.Focus(levelToFocus.transform.position);
            }

            protected abstract void OnAfterLoadingLevel();

            /// <summary>
            /// Loads every shortcut. Pending ones are held back in their old state so the animation
            /// can show the change; the rest jump straight to their saved state. Click wiring is
            /// set for all of them either way.
            /// </summary>
            public override void OnStart()
            {
                this.mStartingLevelShortcutsToPlayAnimation = new List<LevelShortcut>();
                foreach (var levelIdentification in this.mLevelShortcutDictionary.Keys)
                {
                    var levelShortcut = this.mLevelShortcutDictionary[levelIdentification];
                    levelShortcut.Load();
                    if (FlagAnimationSetter.Instance.HasAnyAnimationPending(levelIdentification))
                    {
                        this.mStartingLevelShortcutsToPlayAnimation.Add(levelShortcut);
                    }
                    else
                    {
                        levelShortcut.UpdateFromActualState();
                    }

                    this.SetButtonAction(levelShortcut);
                }

                // Moves focus to the first pending level, which replaces the saved-flag focus set
                // in Awake.
                if (this.mStartingLevelShortcutsToPlayAnimation.Count > 0)
                {
                    var levelShortcut = this.mStartingLevelShortcutsToPlayAnimation.First();
                    this.Focus(levelShortcut.transform.position);
                }

                this.mStartingMapElementsToPlayAnimation = new List<MapElementShortcut>();
                foreach (var identification in this.mMapElementsDictionary.Keys)
                {
                    var mapElementShortcut = this.mMapElementsDictionary[identification];
                    mapElementShortcut.Load();
                    if (MapElementAnimationSetter.Instance.HasAnyAnimationPending(identification))
                    {
                        this.mStartingMapElementsToPlayAnimation.Add(mapElementShortcut);
                    }
                    else
                    {
                        mapElementShortcut.UpdateFromActualState();
                    }

                    this.SetButtonAction(mapElementShortcut);
                }

                this.StartPlayingFirstAnimations();
            }

            /// <summary>
            /// Runs level animations first. If no level is pending, map elements start at once and
            /// the flag is cleared so LevelShortcutAnimationsEnded cannot chain them again. If
            /// nothing is pending, no player will ever finish, so messages are delivered here.
            /// </summary>
            private void StartPlayingFirstAnimations()
            {
                if (this.mStartingLevelShortcutsToPlayAnimation.Count > 0)
                {
                    this.CreatePlayerAndPlayAnimations<LevelIdentification, LevelShortcut, FlagAnimationType>(
                        FlagAnimationSetter.Instance,
                        this.mStartingLevelShortcutsToPlayAnimation.ToArray());
                }
                else if (this.mStartingMapElementsToPlayAnimation.Count > 0)
                {
                    this.mIsFirstTimePlayingFlagAnimations = false;
                    this.CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(
                        MapElementAnimationSetter.Instance,
                        this.mStartingMapElementsToPlayAnimation.ToArray());
                    this.mStartingMapElementsToPlayAnimation.Clear();
                }
                else
                {
                    this.TryDeliverMessages();
                }
            }

            private void TryDeliverMessages()
            {
                if (this.mAlreadyDeliveredMessages)
                {
                    return;
                }

                // The flag is set before delivery, so any later call from a finish handler returns
                // immediately.
                this.mAlreadyDeliveredMessages = true;
                if (MapMessageCentral.Instance.HasMessages)
                {
                    MapMessageCentral.Instance.DeliverAllMessagesAndClear();
                }
            }

            /// <summary>
            /// Steps the root along mVelocityVector each frame. Example: timeToArrive 0.5 with 0.2
            /// s frames gives steps of 0.2, 0.2 and a clamped 0.1, so the elapsed time is 0.5 and
            /// the displacement is exactly velocity × 0.5; the next frame stops the move and runs
            /// the callback.
            /// </summary>
            protected virtual void Update()
            {
                if (this.mIsApplyingVelocity)
                {
                    if (this.mElapsedTime >= this.mTimeToArrive)
                    {
                        this.mIsApplyingVelocity = false;
                        if (this.mOnArriveAction != null)
                        {
                            this.mOnArriveAction();
                        }

                        return;
                    }

                    var deltaTime = Time.deltaTime;
                    // The last step is shortened so the root does not overshoot the target.
                    if (this.mElapsedTime + deltaTime > this.mTimeToArrive)
                    {
                        deltaTime = this.mTimeToArrive - this.mElapsedTime;
                    }

                    this.mElapsedTime += deltaTime;
                    this.RootScrollingArea.transform.localPosition +=
                        new Vector3(this.mVelocityVector.x * deltaTime, this.mVelocityVector.y * deltaTime);
                }
            }

            /// <summary>
            /// Does nothing for an empty array, so a call with nothing pending neither adds a
            /// player nor triggers message delivery. Level batches clear all pending flag
            /// animations as soon as the player is created. Map-element batches remove each pending
            /// entry only when that item plays, through OnPlayItem.
            /// </summary>
            private void CreatePlayerAndPlayAnimations<TIdentification, TElement, TAnimationType>(
                BaseElementAnimationSetter<TIdentification, TElement, TAnimationType> elementAnimationSetter,
                TElement[] elementsToPlayAnimation)
                where TIdentification : IComparable<TIdentification>
                where TElement : IElementAnimationPlayer<TAnimationType, TIdentification>
            {
                if (elementsToPlayAnimation.Length > 0)
                {
                    var animationPlayer = new AnimationPlayer(elementAnimationSetter.CreateQueue(elementsToPlayAnimation));

                    Type elementType = typeof(TElement);
                    if (elementType.Equals(typeof(LevelShortcut)))
                    {
                        animationPlayer.OnFinish += this.LevelShortcutAnimationsEnded;
                        elementAnimationSetter.ClearAllPendingAnimations();
                    }
                    else if (elementType.Equals(typeof(MapElementShortcut)))
                    {
                        animationPlayer.OnFinish += this.MapElementsAnimationsEnded;
                        animationPlayer.OnPlayItem += this.OnPlayMapElementAnimation;
                    }

                    // The player is added before Play, so it counts toward the empty-list check
                    // that gates message delivery.
                    this.mLevelAnimationPlayers.Add(animationPlayer);
                    // Hook for subclasses, called before playback begins.
                    this.ElementsAnimationPlayerOnStart(elementType);
                    animationPlayer.Play();
                }
            }

            private void OnPlayMapElementAnimation(AnimationPlayer animationPlayer, BasePlayActionContainer playActionContainer)
            {
                // The cast relies on the map-element queue holding PlayActionContainer<string,
                // MapElementIdentification> items. The element's pending entry is removed only
                // when its animation actually plays.
                var item = (PlayActionContainer<string, MapElementIdentification>)playActionContainer;
                MapElementAnimationSetter.Instance.RemovePendingAnimation(item.AnimationPlayer.Identification);
            }

            protected virtual void ElementsAnimationPlayerOnStart(Type elementType)
            {
            }

            /// <summary>
            /// Removes the finished player. On the first run it starts the map-element batch before
            /// calling the finish hook, so the new player is already in the list and the count
            /// check does not deliver messages too early.
            /// </summary>
            private void LevelShortcutAnimationsEnded(AnimationPlayer animationPlayer)
            {
                this.mLevelAnimationPlayers.Remove(animationPlayer);
                if (this.mIsFirstTimePlayingFlagAnimations)
                {
                    this.mIsFirstTimePlayingFlagAnimations = false;
                    if (this.mStartingMapElementsToPlayAnimation.Count > 0)
                    {
                        this.CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(
                            MapElementAnimationSetter.Instance,
                            this.mStartingMapElementsToPlayAnimation.ToArray());
                        this.mStartingMapElementsToPlayAnimation.Clear();
                    }
                }

                this.ElementsAnimationPlayerOnFinish(animationPlayer, typeof(LevelShortcut));
            }

            private void MapElementsAnimationsEnded(AnimationPlayer animationPlayer)
            {
                this.mLevelAnimationPlayers.Remove(animationPlayer);
                this.ElementsAnimationPlayerOnFinish(animationPlayer, typeof(MapElementShortcut));
            }

            /// <summary>
            /// Delivers messages once no player remains. An override that does not call base leaves
            /// the messages undelivered.
            /// </summary>
            protected virtual void ElementsAnimationPlayerOnFinish(AnimationPlayer animationPlayer, Type elementType)
            {
                if (this.mLevelAnimationPlayers.Count == 0)
                {
                    this.TryDeliverMessages();
                }
            }

            /// <summary>
            /// Map elements first, then levels; each group with pending animations gets its own
            /// player, and both players run together.
            /// </summary>
            public void PlayAnimations()
            {
                this.PlayAnimations(
                    this.mMapElementsDictionary.Keys);

                this.PlayAnimations(
                    this.mLevelShortcutDictionary.Keys);
            }

            /// <summary>
            /// Only pending levels are reloaded and rewired. An identification unknown to this map
            /// throws.
            /// </summary>
            public void PlayAnimations(IEnumerable<LevelIdentification> levelIdentifications)
            {
                var levelsToPlayAnimation = new List<LevelShortcut>();
                foreach (var levelIdentification in levelIdentifications)
                {
                    var levelShortcut = this.mLevelShortcutDictionary[levelIdentification];
                    if (FlagAnimationSetter.Instance.HasAnyAnimationPending(levelIdentification))
                    {
                        levelShortcut.Load();
                        levelsToPlayAnimation.Add(levelShortcut);
                        this.SetButtonAction(levelShortcut);
                    }
                }

                this.CreatePlayerAndPlayAnimations<LevelIdentification, LevelShortcut, FlagAnimationType>(
                    FlagAnimationSetter.Instance,
                    levelsToPlayAnimation.ToArray());
            }

            /// <summary>
            /// Same as the level overload, but for map elements and their string animation types.
            /// </summary>
            public void PlayAnimations(IEnumerable<MapElementIdentification> mapElements)
            {
                var mapElementsToPlayAnimation = new List<MapElementShortcut>();
                foreach (var mapElement in mapElements)
                {
                    var mapElementShortcut = this.mMapElementsDictionary[mapElement];
                    if (MapElementAnimationSetter.Instance.HasAnyAnimationPending(mapElement))
                    {
                        mapElementShortcut.Load();
                        mapElementsToPlayAnimation.Add(mapElementShortcut);
                        this.SetButtonAction(mapElementShortcut);
                    }
                }

                this.CreatePlayerAndPlayAnimations<MapElementIdentification, MapElementShortcut, string>(
                    MapElementAnimationSetter.Instance,
                    mapElementsToPlayAnimation.ToArray());
            }

            /// <summary>
            /// Stops any inertial scroll, converts the point into the root's local space and jumps
            /// there with clamping.
            /// </summary>
            public void Focus(Vector3 globalPosition)
            {
                this.RootScrollingArea.StopScroll();
                this.SetMapRootPosition(this.RootScrollingArea.transform.InverseTransformPoint(globalPosition));
            }

            /// <summary>
            /// Example: root at (0,0), clamped target (-300,100), timeToArrive 2 gives a velocity
            /// of (-150,50) per second. The z part is dropped by the Vector2 field, and Update only
            /// adds x and y.
            /// </summary>
            public void FocusWithVelocity(Vector3 globalPosition, float timeToArrive, Action onArriveAction = null)
            {
                this.RootScrollingArea.StopScroll();
                var position = this.GetMapRootPosition(this.RootScrollingArea.transform.InverseTransformPoint(globalPosition));
                this.mIsApplyingVelocity = true;
                var velocity = position - this.RootScrollingArea.transform.localPosition;
                this.mVelocityVector = velocity / timeToArrive;
                this.mElapsedTime = 0;
                this.mTimeToArrive = timeToArrive;
                this.mOnArriveAction = onArriveAction;
            }

            /// <summary>
            /// Returning true without calling base consumes the touch, so the user cannot scroll or
            /// click during an animated move.
            /// </summary>
            public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
            {
                if (this.mIsApplyingVelocity)
                {
                    return true;
                }

                return base.OnTouch(screenPosition, touchPhase, fingerId);
            }

            /// <summary>
            /// Hidden elements register no click action and have input disabled; visible ones
            /// register a no-op press and OnMapElementClicked, and are addressed by GameObject
            /// name.
            /// </summary>
            private void SetButtonAction(MapElementShortcut mapElement)
            {
                var visible = SaveManager.IsMapElementVisible(mapElement.Identification);
                if (visible)
                {
                    this.RegisterButtonAction(mapElement.name, _ => { }, this.OnMapElementClicked);
                }

                this.SetInputStateOnComponent(mapElement.name, visible);
            }

            /// <summary>
            /// A level is clickable when its state compares at or above LevelStates.Available in
            /// the enum order.
            /// </summary>
            private void SetButtonAction(LevelShortcut levelShortcut)
            {
                var levelState = SaveManager.GetLevelState(levelShortcut.Identification).LevelState;
                var active = levelState >= LevelStates.Available;
                if (active)
                {
                    this.RegisterButtonAction(levelShortcut.name, _ => { }, this.OnLevelShortcutClicked);
                }

                this.SetInputStateOnComponent(levelShortcut.name, active);
            }

            /// <summary>
            /// Starts loading the level's scene with OnAfterLoadingLevel as the completion
            /// callback, then raises OnLevelShortcutClick.
            /// </summary>
            protected virtual void OnLevelShortcutClicked(GameObject gameObject)
            {
                var levelShortcut = gameObject.GetComponent<LevelShortcut>();
                var sceneName = LevelNameProcessor.GetSceneNameOfLevel(levelShortcut.Identification);
                LoadingManager.LoadAnotherScene(sceneName, this.OnAfterLoadingLevel);
                if (this.OnLevelShortcutClick != null)
                {
                    this.OnLevelShortcutClick.Invoke(this, levelShortcut);
                }
            }

            /// <summary>
            /// Lets the element handle the click first, then raises OnMapElementClick.
            /// </summary>
            protected virtual void OnMapElementClicked(GameObject gameObject)
            {
                var mapElement = gameObject.GetComponent<MapElementShortcut>();
                mapElement.OnClick();
                if (this.OnMapElementClick != null)
                {
                    this.OnMapElementClick.Invoke(this, mapElement);
                }
            }

            /// <summary>
            /// Negates the point because moving the root the opposite way brings that point to the
            /// view's origin. Example: local point (4,-2) gives a root at (-4,2), which is then
            /// clamped to BoundsOfMap; the current z is kept.
            /// </summary>
            private Vector3 GetMapRootPosition(Vector2 newPosition)
            {
                return new Vector3(
                    Mathf.Clamp(-newPosition.x, this.BoundsOfMap.min.x, this.BoundsOfMap.max.x),
                    Mathf.Clamp(-newPosition.y, this.BoundsOfMap.min.y, this.BoundsOfMap.max.y),
                    this.RootScrollingArea.transform.localPosition.z);
            }

            private void SetMapRootPosition(Vector2 newPosition)
            {
                this.RootScrollingArea.transform.localPosition = this.GetMapRootPosition(newPosition);
            }
            
            protected virtual void OnDestroy()
            {
                // Running players are interrupted so none outlive the view. Their finish handlers
                // remove entries from the list, so the loop runs over a copy.
                foreach (var levelAnimationPlayer in this.mLevelAnimationPlayers.ToArray())
                {
                    levelAnimationPlayer.Interrupt();
                }
            }

            /// <summary>
            /// Raised after a level click has started loading that level's scene.
            /// </summary>
            public delegate void BaseMapViewLevelShortcutClickedHandler(BaseMapView mapView, LevelShortcut levelShortcut);

            /// <summary>
            /// Raised after the clicked element's own OnClick has run.
            /// </summary>
            public delegate void BaseMapViewMapElementClickedHandler(BaseMapView mapView, MapElementShortcut mapElementShortcut);
        }
    }
