/*
 * Drives the end-of-level screen. When a data pack arrives it sets up the win or loss visuals, the
 * level label, the collected-star count and the button layout. It also decides whether a reward
 * video, for a win, or an interstitial, for a loss, is due. Once the entry effect finishes, won
 * stars pop in one by one or the skull drops in. After that, pending end-game messages are
 * delivered or an ad is tried. Retry, map and next-level buttons stay hidden until messages
 * finish, an ad ends or no ad is attempted. `Awake` subscribes to the message central and
 * `OnDestroy` unsubscribes.
 */
using System;
using System.Collections.Generic;

using peldador.Ads;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.ChapterDecoration;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Destroyer;
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;

using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(2)]
    [PoolElementDescriptor("Prefabs/Views/LevelEndedView", 1)]
    public class LevelEndedView : IInputReceivable
    {
        [SerializeField]
        private GameObject _retryButton;

        [SerializeField]
        private GameObject _mapButton, _nextLevelButton;

        [SerializeField]
        private tk2dBaseSprite _mapSprite;

        [SerializeField]
        private GameObject _blueFlagBackground;

        [SerializeField]
        private tk2dSlicedSprite _redFlagBackground;

        [SerializeField]
        private tk2dSlicedSprite _auraBackground;

        [SerializeField]
        private tk2dBaseSprite _middleStar, _leftStar, _rightStar, _skull;

        [SerializeField]
        private tk2dTextMesh _levelIdentifierTextMesh;

        [SerializeField]
        private tk2dBaseSprite _mark;

        [SerializeField]
        private tk2dTextMesh _numberOfStarsTextMesh;

        [SerializeField]
        private MultiplePositionsSetter _starsPositionSetter, _buttonsPositionSetter;

        [SerializeField]
        private tk2dBaseSprite _coinBackground;

        [SerializeField]
        private MedievalToyWars.InterfaceElements.ShinningCoin _shinningCoin;

        /// <summary>
        /// Set from the data pack. It decides the visuals, the animation branch, the ad type and
        /// the retry-counter handling.
        /// </summary>
        private bool _mHasWon;

        /// <summary>
        /// Holds the buttons hidden while waiting. It is filled only when they are hidden, so the
        /// reveal re-enables exactly those.
        /// </summary>
        private List<GameObject> mButtons = new List<GameObject>();
        private bool mNeedsToShowReward;
        private bool mNeedsToShowInterstitial;
        /// <summary>
        /// Guards the reveal so it runs at most once per data pack. It also blocks the Escape
        /// shortcut while set.
        /// </summary>
        private bool mAdvanceButtonsHidden;

        private LevelIdentification mCurrentLevelIdentification;

        /// <summary>
        /// A queue of won star sprites still to animate. The front star is taken and removed on
        /// each step.
        /// </summary>
        private List<tk2dBaseSprite> mStars;
        /// <summary>
        /// The star count before animation starts, used to work out which star-sound index to play.
        /// </summary>
        private int mTotalNumberOfStars;

        /// <summary>
        /// The skull's laid-out resting position. The skull is moved above the view and animated
        /// back to this spot.
        /// </summary>
        private Vector3 mDestinationSkullPosition;

        private LevelIdentification mNextLevelIdentification;

        private BaseObjectDestroyMethod mDestroyMethod;

        /// <summary>
        /// Captured in `Awake` before `SetChapterDependentTextures` swaps the aura sprite, so it
        /// keeps the GUI collection for later use.
        /// </summary>
        tk2dSpriteCollectionData mGuiElementsSpriteCollection;

        public bool HasWon
        {
            get
            {
                return this._mHasWon;
            }
        }
        private void Awake()
        {
            // A won retry clears all counters. A lost retry counts one retry for this level, which
            // feeds the interstitial-counter check in `OnDataPackReceived`. Either way the current
            // scene reloads.
            this.RegisterButtonAction(this._retryButton.name, gameobject => { }, gameobject =>
            {
                this.Close();
                if (this._mHasWon)
                {
                    RetryCounters.LevelRetryCounter.ClearAllCounters();
                }
                else
                {
                    RetryCounters.CountOnLevelRetry(this.mCurrentLevelIdentification);
                }
                LoadingManager.LoadAnotherScene(Application.loadedLevelName);
            });
            this.RegisterButtonAction(this._mapButton.name, gameobject => { }, gameobject =>
            {
                this.GoToMap();
            });

            this.RegisterButtonAction(this._nextLevelButton.name, gameobject => { }, gameobject =>
            {
                RetryCounters.LevelRetryCounter.ClearAllCounters();
                this.Close();
                this.PlayNextLevel();
            });

            // This must run before the first data pack, which may switch the aura background to
            // the chapter's gameplay collection.
            this.mGuiElementsSpriteCollection = this._auraBackground.Collection;
            this.mDestroyMethod = this.GetComponent<BaseObjectDestroyMethod>();

            // When message delivery finishes, the hidden buttons are revealed.
            LevelEndedMessageCentral.Instance.OnFinishedDeliveringMessages += OnFinishedDeliveringMessages;

        }

        #region IInputReceivable implementation

        public override void OnStart()
        {

        }
        private void GoToMap()
        {
            RetryCounters.LevelRetryCounter.ClearAllCounters();
            Close();
            LoadingManager.LoadAnotherScene(Scenes.Map.ToString());
        }

        private void OnFinishedDeliveringMessages(BaseMessageCentral messageCentral)
        {
            ShowHiddenAdvanceButtons();
        }

        /// <summary>
        /// Removes the layer, then destroys the object through whatever destroy-method component is
        /// attached.
        /// </summary>
        private void Close()
        {
            LayerManager.Instance.RemoveLayer(base.gameObject, false, false);
            this.mDestroyMethod.Destroy();
        }

        #endregion

        /// <summary>
        /// Shows the chapter currency's current value and limit, in the `COLLECTED_STARS_FORMAT`
        /// layout.
        /// </summary>
        private void SetNumberOfStarsCollected()
        {
            var currency = ChapterCurrencyManager.Instance.ChapterCurrencyTranslator.GetCurrencyFromChapter(this.mCurrentLevelIdentification);
            this._numberOfStarsTextMesh.text = string.Format(
                GameConstants.COLLECTED_STARS_FORMAT,
                CurrencyManager.Instance.GetValue(currency),
                CurrencyManager.Instance.GetLimit(currency).Value);
        }

        /// <summary>
        /// Re-points each star, the skull and the red flag to the sprite of the same name in the
        /// chapter's gameplay collection. Each chapter collection therefore needs those names. The
        /// flag's width is reset to the new sprite's real bounds and its height is kept. On a win
        /// the aura comes from the gameplay collection and the mark from the GUI collection. On a
        /// loss the two are swapped.
        /// </summary>
        private void SetChapterDependentTextures()
        {
            this._coinBackground.SetSprite(ChapterDataRetriever.GetCoinBackgroundName(this.mCurrentLevelIdentification));
            this._shinningCoin.ChapterId = this.mCurrentLevelIdentification;

            var gameplayCollection = GameplayTextureLoader.GetGameplayTextureCollection(this.mCurrentLevelIdentification);
            this._middleStar.SetSprite(gameplayCollection, this._middleStar.CurrentSprite.name);
            this._leftStar.SetSprite(gameplayCollection, this._leftStar.CurrentSprite.name);
            this._rightStar.SetSprite(gameplayCollection, this._rightStar.CurrentSprite.name);
            this._skull.SetSprite(gameplayCollection, this._skull.CurrentSprite.name);

            var flagName = this._redFlagBackground.CurrentSprite.name;
            this._redFlagBackground.SetSprite(gameplayCollection, this._redFlagBackground.CurrentSprite.name);
            var flagBounds = this._redFlagBackground.GetRealBounds();
            this._redFlagBackground.dimensions = new Vector2(flagBounds.size.x, this._redFlagBackground.dimensions.y);

            this._auraBackground.SetSprite(
                this._mHasWon ? gameplayCollection : this.mGuiElementsSpriteCollection, this._mHasWon ? GameConstants.WIN_AURA_SPRITE_NAME : GameConstants.LOST_AURA_SPRITE_NAME);

            this._mark.SetSprite(
                this._mHasWon ? this.mGuiElementsSpriteCollection : gameplayCollection, this._mHasWon ? GameConstants.WIN_MARK_SPRITE_NAME : GameConstants.LOST_MARK_SPRITE_NAME);
        }

        /// <summary>
        /// The game-start sound is passed as a callback to the scene load rather than played right
        /// away.
        /// </summary>
        private void PlayNextLevel()
        {
            LoadingManager.LoadAnotherScene(
                LevelNameProcessor.GetSceneNameOfLevel(this.mNextLevelIdentification),
                () => SoundController.PlayGameStart());
        }

        /// <summary>
        /// The sound index counts from 1. With 3 stars the calls give 3-3+1=1, then 3-2+1=2, then
        /// 3-1+1=3. The star is removed before the animation runs, so the end handler sees only the
        /// stars left.
        /// </summary>
        private void RunScaleAnimationForFirstStar()
        {
            var scaleAnimation = new Tk2dSpriteScaleAnimation(
                GameConstants.TIME_AND_SCALE_FOR_STARS_IN_GAME_OVER.GetTimes(), GameConstants.TIME_AND_SCALE_FOR_STARS_IN_GAME_OVER.GetScales(), GameConstants.TIME_AND_SCALE_FOR_STARS_IN_GAME_OVER.GetFirstScale());
            scaleAnimation.AnimationEnded += this.StarsOrSkullAnimationEnded;

            var firstStar = this.mStars.First();
            SoundController.PlayStarSound(this.mTotalNumberOfStars - this.mStars.Count + 1);
            this.mStars.RemoveAt(0);

            CodeAnimationManager.Instance.ActivateAnimation(
                scaleAnimation, new[] { firstStar }, false);
        }

        /// <summary>
        /// Detaches itself from the finished animation. On a win it chains to the next star until
        /// the queue is empty. A loss has only the single skull animation, so it moves straight on
        /// to messages or ads.
        /// </summary>
        private void StarsOrSkullAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            e.Animation.AnimationEnded -= this.StarsOrSkullAnimationEnded;
            if (this._mHasWon)
            {
                if (this.mStars.Count > 0)
                {
                    this.RunScaleAnimationForFirstStar();
                }
                else
                {
                    this.TryDeliverAllEndgameMessagesOrShowReward();
                }
            }
            else
            {
                this.TryDeliverAllEndgameMessagesOrShowReward();
            }
        }

        /// <summary>
        /// If messages are pending, they are delivered and the buttons appear later through
        /// `OnFinishedDeliveringMessages`. Otherwise a reward is tried on a win or an interstitial
        /// on a loss. When neither is attempted, the buttons are revealed at once so the player is
        /// not stuck.
        /// </summary>
        private void TryDeliverAllEndgameMessagesOrShowReward()
        {
            if (LevelEndedMessageCentral.Instance.HasMessages)
            {
                LevelEndedMessageCentral.Instance.DeliverAllMessagesAndClear();
            }
            else
            {
                bool adTried = false;
                if (this.HasWon)
                {
                    adTried = this.TryShowReward();
                }
                else
                {
                    adTried = this.TryShowInterstitial();
                }

                if (!adTried)
                {
                    this.ShowHiddenAdvanceButtons();
                }
            }
        }

        /// <summary>
        /// Returns true whenever a reward was flagged as due. The buttons are then revealed by the
        /// completion callback, which also logs a cancel. A separate callback logs a completed
        /// watch.
        /// </summary>
        private bool TryShowReward()
        {
            if (this.mNeedsToShowReward)
            {
                VideoRewardManager.RegisterVideoOffer();
                VideoRewardIntent.Create().ShowReward(
                    this,
                    (canceled) =>
                    {
                        this.ShowHiddenAdvanceButtons();
                        if (canceled)
                        {
                            VideoRewardManager.RegisterCancel();
                        }
                    },
                    () => VideoRewardManager.RegisterVideoWatch());
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result of `AdsManager` is passed through. On false the caller reveals the buttons,
        /// and on true the ad's result callback does.
        /// </summary>
        private bool TryShowInterstitial()
        {
            if (this.mNeedsToShowInterstitial)
            {
                bool showed = AdsManager.TryShowInterstitial(
                    InterstitialScenario.GameOver,
                    (InterstitialResult result, System.Type provider) => { this.ShowHiddenAdvanceButtons(); });
                return showed;
            }
            return false;
        }

        /// <summary>
        /// Several paths can call this: message completion, ad callbacks and the no-ad case. The
        /// flag makes later calls no-ops, and the scale animation plays on just the buttons that
        /// were hidden.
        /// </summary>
        private void ShowHiddenAdvanceButtons()
        {
            if (this.mAdvanceButtonsHidden)
            {
                this.mButtons.ForEach((button) => { button.SetActive(true); });
                var buttonsAnimation = new GameobjectAbsoluteScaleAnimation(
                    GameConstants.TIME_AND_SCALE_FOR_BUTTONS_IN_GAME_OVER.GetTimes(), GameConstants.TIME_AND_SCALE_FOR_BUTTONS_IN_GAME_OVER.GetScales(), GameConstants.TIME_AND_SCALE_FOR_BUTTONS_IN_GAME_OVER.GetFirstScale());
                CodeAnimationManager.Instance.ActivateAnimation(buttonsAnimation, mButtons.ToArray(), false);
                this.mAdvanceButtonsHidden = false;
            }
        }

        /// <summary>
        /// The player is sent to the map when an unlock is pending, or after a win with no next
        /// level.
        /// </summary>
        private bool NeedsToForceToMap()
        {
            return UnlockAdvisor.IsPending || (this._mHasWon && this.mNextLevelIdentification == null);
        }

        /// <summary>
        /// `_mHasWon` and the current level must be set before the texture setup, which reads both.
        /// The level label is 1-based, so index 0 in the chapter's level list shows as 1.
        /// </summary>
        public override void OnDataPackReceived(object dataPack)
        {
            var levelEndedDp = (LevelEndedDatapack)dataPack;
            this._mHasWon = levelEndedDp.Won;
            this.mCurrentLevelIdentification = levelEndedDp.LevelIdentification;
            this.SetChapterDependentTextures();

            this.mNextLevelIdentification = levelEndedDp.NextLevelToGo;

            Chapter chapter = ChaptersDatabase.GetChapter(this.mCurrentLevelIdentification);
            int levelOrder = chapter.GetAllLevels().IndexOf(this.mCurrentLevelIdentification);
            this._levelIdentifierTextMesh.text = string.Concat(LocalizationManager.GetText("INTERFACE", "LEVEL_NAME_TEXT").ToUpperInvariant(), " ", levelOrder + 1);

            if (this._mHasWon)
            {
                this._levelIdentifierTextMesh.color = GameConstants.WON_LEVEL_MARK_COLOR;
            }
            else
            {
                // The loss colour is looked up by chapter id, so `LOST_LEVEL_MARK_COLORS` needs an
                // entry for every chapter id used.
                this._levelIdentifierTextMesh.color = GameConstants.LOST_LEVEL_MARK_COLORS[this.mCurrentLevelIdentification.ChapterId];
            }

            this.SetNumberOfStarsCollected();

            this._blueFlagBackground.SetActive(this._mHasWon);
            this._redFlagBackground.gameObject.SetActive(!this._mHasWon);
            this._skull.gameObject.SetActive(!this._mHasWon);

            // The next-level button shows only when a next level exists and no unlock is pending.
            this._nextLevelButton.SetActive(this.mNextLevelIdentification != null && !UnlockAdvisor.IsPending);
            this._mapSprite.SetSprite(this.NeedsToForceToMap() ? GameGUISpritesIndexes.MAP_HEALING : GameGUISpritesIndexes.MAP);

            this._leftStar.gameObject.SetActive(false);
            this._rightStar.gameObject.SetActive(false);
            this._middleStar.gameObject.SetActive(false);

            // Both ad flags are reset on every data pack, so earlier values never carry over.
            this.mNeedsToShowInterstitial = false;
            this.mNeedsToShowReward = false;

            // Ads are considered only when no messages are pending. Pending messages take priority
            // and leave both flags false.
            if (!LevelEndedMessageCentral.Instance.HasMessages)
            {
                if (!this._mHasWon)
                {
                    // An interstitial becomes due on a loss only after the retry counter reaches
                    // its threshold. When the ads manager reports no cached interstitial, an
                    // analytics event is logged instead.
                    if (RetryCounters.LevelRetryCounter.IsCounterReached(RetryCounters.LevelCountersAliases.INTERSTITIAL_COUNTER))
                    {
                        InterstitialVerificationResult result = AdsManager.IsInterstitialAndInternetAvailable();
                        if (result == InterstitialVerificationResult.CanShow)
                        {
                            this.mNeedsToShowInterstitial = true;
                        }
                        else if (result == InterstitialVerificationResult.NoInterstitialCached)
                        {
                            AnalyticsController.LogEventWithParameters(new TimeToShowInterstitial());
                        }
                    }
                }
                this.mNeedsToShowReward = this._mHasWon && VideoRewardManager.CanShow();
            }
            // Only the stars for the result are shown. The order they are added sets the pop-in
            // order: three stars go left, right, then middle.
            if (this._mHasWon)
            {
                mStars = new List<tk2dBaseSprite>();

                if (levelEndedDp.NumberOfStars != null)
                {
                    switch (levelEndedDp.NumberOfStars.Value)
                    {
                        case NumberOfStars.One:
                            this._middleStar.gameObject.SetActive(true);
                            mStars.Add(this._middleStar.GetComponent<tk2dBaseSprite>());
                            this._starsPositionSetter.SetPositionsOfGroup(StarsPositionsGroups._1StarWin.ToString());
                            break;
                        case NumberOfStars.Two:
                            this._leftStar.gameObject.SetActive(true);
                            this._rightStar.gameObject.SetActive(true);
                            mStars.Add(this._leftStar.GetComponent<tk2dBaseSprite>());
                            mStars.Add(this._rightStar.GetComponent<tk2dBaseSprite>());
                            this._starsPositionSetter.SetPositionsOfGroup(StarsPositionsGroups._2StarsWin.ToString());
                            break;
                        case NumberOfStars.Three:
                            this._leftStar.gameObject.SetActive(true);
                            this._middleStar.gameObject.SetActive(true);
                            this._rightStar.gameObject.SetActive(true);
                            mStars.Add(this._leftStar.GetComponent<tk2dBaseSprite>());
                            mStars.Add(this._rightStar.GetComponent<tk2dBaseSprite>());
                            mStars.Add(this._middleStar.GetComponent<tk2dBaseSprite>());
                            this._starsPositionSetter.SetPositionsOfGroup(StarsPositionsGroups._3StarsWin.ToString());
                            break;
                    }
                }

                // Each star starts at zero scale so the scale animation can grow it into view.
                foreach (var star in this.mStars)
                {
                    star.scale = Vector3.zero;
                }

                mTotalNumberOfStars = this.mStars.Count;
            }
            else
            {
                // Lifts the skull to half the camera's drawing height plus half the skull's
                // height. For a drawing height of 10 and a skull 2 tall, the skull sits at y = 5 +
                // 1 = 6 until it is animated down.
                this.mDestinationSkullPosition = this._skull.transform.localPosition;
                var smallestOrtographicSize = this.camera.GetOrtographicDrawingSize();
                var skullSize = this._skull.gameObject.GetSize();
                this._skull.transform.localPosition = new Vector3(
                    this._skull.transform.localPosition.x, smallestOrtographicSize.y / 2 + skullSize.y / 2, this._skull.transform.localPosition.z);
            }

            // If the next-level button is active, the layout is `CanGoToNextLevel`. Otherwise, if
            // the map is forced (healing sprite), it is `BlockNextLevel`. In any other case it is
            // `Failed`. The initial value is always replaced.
            GameOverButtonsPositionsGroups buttonGroup = GameOverButtonsPositionsGroups.CanGoToNextLevel;
            if (this._nextLevelButton.activeSelf)
            {
                buttonGroup = GameOverButtonsPositionsGroups.CanGoToNextLevel;
            }
            else if (this._mapSprite.spriteId == GameGUISpritesIndexes.MAP_HEALING)
            {
                buttonGroup = GameOverButtonsPositionsGroups.BlockNextLevel;
            }
            else
            {
                buttonGroup = GameOverButtonsPositionsGroups.Failed;
            }
            this._buttonsPositionSetter.SetPositionsOfGroup(buttonGroup.ToString());

            this.mButtons.Clear();
            // The buttons stay hidden whenever a reward, an interstitial or messages are due.
            this.mAdvanceButtonsHidden = this.mNeedsToShowReward || this.mNeedsToShowInterstitial || LevelEndedMessageCentral.Instance.HasMessages;

            if (this.mAdvanceButtonsHidden)
            {
                this.mButtons.Add(this._retryButton);
                this.mButtons.Add(this._mapButton);
                // The next-level button joins the hidden set only if active, so the later reveal
                // cannot turn it on when it should stay off.
                if (this._nextLevelButton.activeSelf)
                {
                    this.mButtons.Add(this._nextLevelButton);
                }

                this.mButtons.ForEach((button) => { button.SetActive(false); });
            }
            SoundController.PlayGameEndedSound(this._mHasWon);
        }

        /// <summary>
        /// Escape goes to the map only once the buttons are visible. It returns true whether or not
        /// it acted.
        /// </summary>
        public override bool OnEscapeKeyDown()
        {
            if (!this.mAdvanceButtonsHidden)
            {
                this.GoToMap();
            }
            return true;
        }

        /// <summary>
        /// Starting from the entry effect makes the stars or skull animate only after the screen is
        /// fully shown.
        /// </summary>
        public override void OnLayerEffectFinished(bool removing)
        {
            if (!removing)
            {
                if (this._mHasWon)
                {
                    this.RunScaleAnimationForFirstStar();
                }
                else
                {
                    // Moves the skull from its raised spot to `SKULL_MOVE_Y_SHAKE` below its
                    // resting place, then back up to rest, on all three axes.
                    var moveSkullAnimation = new GameobjectLocalPositionAnimation(
                        GameConstants.SKULL_MOVE_TIMES,
                        new ValueType[] { new Vector3(this.mDestinationSkullPosition.x, this.mDestinationSkullPosition.y - GameConstants.SKULL_MOVE_Y_SHAKE, this.mDestinationSkullPosition.z), this.mDestinationSkullPosition },
                        this._skull.transform.localPosition,
                        false,
                        Coordinate3D.X | Coordinate3D.Y | Coordinate3D.Z);
                    moveSkullAnimation.AnimationEnded += this.StarsOrSkullAnimationEnded;

                    CodeAnimationManager.Instance.ActivateAnimation(
                        moveSkullAnimation, new[] { this._skull.gameObject }, false);
                }
            }
        }

        /// <summary>
        /// This unsubscribe keeps a destroyed view from being called back by the message central.
        /// </summary>
        private void OnDestroy()
        {
            LevelEndedMessageCentral.Instance.OnFinishedDeliveringMessages -= OnFinishedDeliveringMessages;
        }
    }
}
