using System;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.tk2d;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
    /// <summary>
    /// A level's flag on the map. Its look follows the saved state of the level (hidden, blocked,
    /// available, or its stars) and it plays the pending flag animations with the animator of its
    /// child. Its object name is the name of its button.
    /// </summary>
    [DisallowMultipleComponent]
    public class LevelShortcut : MonoBehaviour, IElementAnimationPlayer<FlagAnimationType, LevelIdentification>
    {
        #region Campos

        /// <summary>
        /// Star clips indexed by the number of stars; a level ended with no star shows one.
        /// </summary>
        private static readonly FlagAnimations[] STAR_APPEARANCES = new FlagAnimations[]
        {
            FlagAnimations.Star1FlagAppearance,
            FlagAnimations.Star1FlagAppearance,
            FlagAnimations.Star2FlagAppearance,
            FlagAnimations.Star3FlagAppearance
        };

        /// <summary>
        /// One star has no upgrade: it appears.
        /// </summary>
        private static readonly FlagAnimations[] STAR_UPGRADES = new FlagAnimations[]
        {
            FlagAnimations.Star1FlagAppearance,
            FlagAnimations.Star1FlagAppearance,
            FlagAnimations.Star2FlagUpgrade,
            FlagAnimations.Star3FlagUpgrade
        };

        [SerializeField]
        private LevelIdentification _identification;

        private tk2dSpriteAnimator mAnimator;

        /// <summary>
        /// The last flag animation played since the flag was loaded.
        /// </summary>
        private FlagAnimationType? mLastPlayedAnimation;

        /// <summary>
        /// True while the clip of a flag animation plays, until it completes or a look replaces it.
        /// </summary>
        private bool mIsPlayingFlagAnimation;

        #endregion Campos

        #region Eventos

        public delegate void LevelShortcutHandler(LevelShortcut levelShortcut);

        public delegate void LevelShortcutPreparedHandler(LevelShortcut levelShortcut, FlagAnimationType? previousAnimationType, FlagAnimationType firstAnimation);

        public delegate void LevelShortcutFlagAnimationHandler(LevelShortcut levelShortcut, FlagAnimationType flagAnimation, NumberOfStars? numberOfStars);

        public delegate void LevelShortcutAnimationEndedHandler(LevelShortcut levelShortcut, tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip);

        public delegate void LevelShortcutAnimationEventHandler(LevelShortcut levelShortcut, string stringInfo, float floatInfo, int intInfo, int frameIndex);

        public event LevelShortcutHandler OnLoaded;

        /// <summary>
        /// Raised when the flag rests in a look: its saved state, or the end of an animation.
        /// </summary>
        public event LevelShortcutHandler OnReady;

        public event LevelShortcutPreparedHandler OnPreparedToPlayAnimation;

        public event LevelShortcutFlagAnimationHandler OnPlayFlagAnimation;

        public event LevelShortcutAnimationEndedHandler OnAnimationEnded;

        public event LevelShortcutAnimationEventHandler OnAnimationEventTriggered;

        #endregion Eventos

        #region Propriedades

        [HideInInspector]
        public LevelIdentification Identification
        {
            get { return this._identification; }
        }

        public IMap Map { get; set; }

        #endregion Propriedades

        #region Métodos e Funções

        private void Awake()
        {
            this.mAnimator = this.GetComponentInChildren<tk2dSpriteAnimator>();
            this.mAnimator.AnimationCompleted = this.OnAnimatorAnimationCompleted;
            this.mAnimator.AnimationEventTriggered = this.OnAnimatorAnimationEventTriggered;
        }

        /// <summary>
        /// Starts a new showing of the flag: the animations played before are forgotten.
        /// </summary>
        public void Load()
        {
            this.mLastPlayedAnimation = null;

            if (this.OnLoaded != null)
            {
                this.OnLoaded(this);
            }
        }

        /// <summary>
        /// Shows the look of the saved state.
        /// </summary>
        public void UpdateFromActualState()
        {
            var levelState = SaveManager.GetLevelState(this.Identification);
            this.ShowState(levelState.LevelState, levelState.NumberOfStars);

            if (this.OnReady != null)
            {
                this.OnReady(this);
            }
        }

        /// <summary>
        /// Shows the look the flag had before the first animation, e.g. blocked before it becomes
        /// available.
        /// </summary>
        public void PrepareForPlayingMapElementAnimation(FlagAnimationType firstAnimation)
        {
            var numberOfStars = this.GetNumberOfStars();
            switch (firstAnimation)
            {
                case FlagAnimationType.Blocked:
                    this.ShowState(LevelStates.Invisible, null);
                    break;
                case FlagAnimationType.Available:
                    this.ShowState(LevelStates.Blocked, null);
                    break;
                case FlagAnimationType.StarAppearance:
                    this.ShowState(LevelStates.Available, null);
                    break;
                case FlagAnimationType.StarUpgrade:
                    this.ShowState(LevelStates.Accomplished, (NumberOfStars)Math.Max((int)numberOfStars - 1, (int)NumberOfStars.One));
                    break;
            }

            if (this.OnPreparedToPlayAnimation != null)
            {
                this.OnPreparedToPlayAnimation(this, this.mLastPlayedAnimation, firstAnimation);
            }
        }

        /// <summary>
        /// Plays the clip of the animation; the next one waits for its play time.
        /// </summary>
        public bool PlayMapElementAnimation(FlagAnimationType animation, Action dropHangUpHandler, int remainingNumberOfActions)
        {
            this.mAnimator.gameObject.SetActive(true);
            this.mAnimator.Play(this.GetClipName(animation));
            this.mLastPlayedAnimation = animation;
            this.mIsPlayingFlagAnimation = true;

            if (this.OnPlayFlagAnimation != null)
            {
                this.OnPlayFlagAnimation(this, animation, SaveManager.GetLevelState(this.Identification).NumberOfStars);
            }

            return false;
        }

        public float GetMapElementPlayTime(FlagAnimationType animation)
        {
            return this.mAnimator.GetClipByName(this.GetClipName(animation)).GetTotalTime();
        }

        private NumberOfStars GetNumberOfStars()
        {
            return SaveManager.GetLevelState(this.Identification).NumberOfStars ?? NumberOfStars.Zero;
        }

        /// <summary>
        /// A star animation shows the saved number of stars.
        /// </summary>
        private string GetClipName(FlagAnimationType animation)
        {
            switch (animation)
            {
                case FlagAnimationType.Blocked:
                    return FlagAnimations.BlockedFlagAppearance.ToString();
                case FlagAnimationType.Available:
                    return FlagAnimations.AvailableFlagAppearance.ToString();
                case FlagAnimationType.StarUpgrade:
                    return STAR_UPGRADES[(int)this.GetNumberOfStars()].ToString();
                default:
                    return STAR_APPEARANCES[(int)this.GetNumberOfStars()].ToString();
            }
        }

        /// <summary>
        /// A hidden level hides the flag; any other state shows the flag raised in its look.
        /// </summary>
        private void ShowState(LevelStates levelState, NumberOfStars? numberOfStars)
        {
            var isVisible = levelState != LevelStates.Invisible;
            this.mIsPlayingFlagAnimation = false;
            this.mAnimator.gameObject.SetActive(isVisible);

            if (isVisible)
            {
                FlagAnimations flagAnimation;
                if (levelState == LevelStates.Blocked)
                {
                    flagAnimation = FlagAnimations.BlockedFlagAppearance;
                }
                else if (levelState == LevelStates.Available)
                {
                    flagAnimation = FlagAnimations.AvailableFlagAppearance;
                }
                else
                {
                    flagAnimation = STAR_APPEARANCES[(int)(numberOfStars ?? NumberOfStars.Zero)];
                }

                this.mAnimator.Play(flagAnimation.ToString());
            }
        }

        private void OnAnimatorAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (this.OnAnimationEnded != null)
            {
                this.OnAnimationEnded(this, animator, clip);
            }

            if (this.mIsPlayingFlagAnimation)
            {
                this.mIsPlayingFlagAnimation = false;

                if (this.OnReady != null)
                {
                    this.OnReady(this);
                }
            }
        }

        private void OnAnimatorAnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameIndex)
        {
            var frame = clip.frames[frameIndex];
            if (this.OnAnimationEventTriggered != null)
            {
                this.OnAnimationEventTriggered(this, frame.eventInfo, frame.eventFloat, frame.eventInt, frameIndex);
            }
        }

        #endregion Métodos e Funções
    }
}
