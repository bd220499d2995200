using System;
using UnityEngine;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Views;
using peldador.tk2d;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Map
{
    /// <summary>
    /// Padlocked gate closing the levels after a chapter's group constraint. A tap offers the
    /// chapter; once the chapter is bought the gate is hidden, and its animation frees the
    /// constraint, opens the padlock and the gate, shows the first levels behind it and announces
    /// the chapter.
    /// </summary>
    [DisallowMultipleComponent]
    public class Gate : MapElementShortcut
    {
        #region Constants

        private const float TIME_TO_FOCUS = 0.8f;

        #endregion

        #region Fields

        [SerializeField]
        private tk2dSpriteAnimator _gateAnimator;

        [SerializeField]
        private tk2dSpriteAnimator _padlockAnimator;

        private Action mDropHangUpAction;
        private LevelIdentification[] mUnlockedLevels;
        private bool mIsOpening;
        private float mTimeSinceLastShine;

        #endregion

        #region Behaviours

        private void Awake()
        {
            _gateAnimator.AnimationCompleted = OnAnimationCompleted;
            _padlockAnimator.AnimationCompleted = OnAnimationCompleted;
        }

        /// <summary>
        /// The locked padlock shines now and then.
        /// </summary>
        private void Update()
        {
            if (!mIsOpening && _padlockAnimator.gameObject.activeInHierarchy)
            {
                mTimeSinceLastShine += Time.deltaTime;
                if (mTimeSinceLastShine >= GameConstants.SHINE_PADLOCK_INTERVAL)
                {
                    mTimeSinceLastShine = 0;
                    _padlockAnimator.Play(PadlockAnimations.Idle.ToString());
                }
            }
        }

        #endregion

        #region Properties

        private LevelIdentification Constraint
        {
            get { return MapElementsDatabase.Instance.Entries.GetAssociatedConstraint(Identification); }
        }

        #endregion

        #region Methods

        private void SetVisibility(bool isVisible)
        {
            _gateAnimator.gameObject.SetActive(isVisible);
            _padlockAnimator.gameObject.SetActive(isVisible);
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (clip.name.Equals(PadlockAnimations.Opening.ToString()))
            {
                _gateAnimator.Play(GateAnimations.OpeningPadlock.ToString());
            }
            else if (clip.name.Equals(GateAnimations.OpeningPadlock.ToString()))
            {
                mIsOpening = false;
                SetVisibility(false);

                // The map goes on once the chapter has been announced: the flags behind the gate
                // first, then the next map animation.
                var datapack = new ChapterUnlockDatapack(Constraint, () =>
                {
                    UnityEngine.Object.FindObjectOfType<BaseMapView>().PlayAnimations(mUnlockedLevels);
                    mDropHangUpAction();
                });
                var view = ViewLoader.Instance.LoadView(ViewsNames.ChapterUnlockView);
                LayerManager.Instance.AddLayerOnTop(view, true, datapack);
            }
        }

        #endregion

        #region MapElementShortcut Methods

        protected override void OnVisibilityChanged(bool isVisible)
        {
        }

        protected override void OnSetStaticSprite(bool isVisible)
        {
            SetVisibility(isVisible);
        }

        /// <summary>
        /// Hidden before it appears, still locked before it opens.
        /// </summary>
        public override void PrepareForPlayingMapElementAnimation(string firstAnimation)
        {
            var isOpening = !SaveManager.IsMapElementVisible(Identification);
            SetVisibility(isOpening);
            if (isOpening)
            {
                _padlockAnimator.Play(PadlockAnimations.Idle.ToString());
            }
        }

        /// <summary>
        /// A gate made visible just appears locked. A gate hidden opens: the constraint is freed
        /// before anything is shown, so the levels stay open even if the map is left during the
        /// animation.
        /// </summary>
        public override bool PlayMapElementAnimation(string animationType, Action dropHangUpAction, int remainingNumberOfActions)
        {
            if (SaveManager.IsMapElementVisible(Identification))
            {
                SetVisibility(true);
                _padlockAnimator.Play(PadlockAnimations.Idle.ToString());
                return false;
            }

            mDropHangUpAction = dropHangUpAction;

            var constraint = Constraint;
            SaveManager.SetGroupConstraintFree(constraint, true);
            mUnlockedLevels = MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(constraint);

            Map.FocusWithVelocity(transform.position, TIME_TO_FOCUS, () =>
            {
                mIsOpening = true;
                _padlockAnimator.Play(PadlockAnimations.Opening.ToString());
            });

            return true;
        }

        public override float GetMapElementPlayTime(string animation)
        {
            if (SaveManager.IsMapElementVisible(Identification))
            {
                return _padlockAnimator.GetClipByName(PadlockAnimations.Idle.ToString()).GetTotalTime();
            }

            return _padlockAnimator.GetClipByName(PadlockAnimations.Opening.ToString()).GetTotalTime() +
                   _gateAnimator.GetClipByName(GateAnimations.OpeningPadlock.ToString()).GetTotalTime();
        }

        /// <summary>
        /// Offers the chapter behind the gate.
        /// </summary>
        public override void OnClick()
        {
            var view = ViewLoader.Instance.LoadView(ViewsNames.ChapterAdvertisingView);
            var datapack = new ChapterAdvertisingDatapack(Constraint, false, SellChapterIntent.FromGateTouch);
            LayerManager.Instance.AddLayerOnTop(view, true, datapack);
        }

        #endregion
    }
}
