/*
 * Base for components that react to the LevelShortcut on the same object: Awake subscribes the six
 * abstract handlers to its load, ready, animation and animation-event events, and OnDestroy
 * removes the same six. RequireComponent keeps a LevelShortcut present and
 * DisallowMultipleComponent allows one decoration per object.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
    [RequireComponent(typeof(LevelShortcut))]
    [DisallowMultipleComponent]
    public abstract class BaseFlagDecoration : MonoBehaviour
    {
        private LevelShortcut _mLevelShortcut;

        protected LevelShortcut LevelShortcut { get { return _mLevelShortcut; } }

        protected abstract void OnLoaded(LevelShortcut levelShortcut);
        protected abstract void OnAnimationEnded(LevelShortcut levelShortcut, tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip);
        protected abstract void OnPlayFlagAnimation(LevelShortcut levelShortcut, FlagAnimationType flagAnimation, NumberOfStars? numberOfStars);
        protected abstract void OnPreparedToPlayAnimation(LevelShortcut levelShortcut, FlagAnimationType? previousAnimationType, FlagAnimationType firstAnimation);
        protected abstract void OnReady(LevelShortcut levelShortcut);
        protected abstract void OnAnimationEventTriggered(LevelShortcut levelShortcut, string stringInfo, float floatInfo, int intInfo, int frameIndex);

        /// <summary>
        /// Subclasses that override Awake must call this, or no handlers are attached and OnDestroy
        /// meets a null shortcut.
        /// </summary>
        protected virtual void Awake()
        {
            _mLevelShortcut = GetComponent<LevelShortcut>();

            _mLevelShortcut.OnLoaded += OnLoaded;
            _mLevelShortcut.OnReady += OnReady;
            _mLevelShortcut.OnPreparedToPlayAnimation += OnPreparedToPlayAnimation;
            _mLevelShortcut.OnPlayFlagAnimation += OnPlayFlagAnimation;
            _mLevelShortcut.OnAnimationEnded += OnAnimationEnded;
            _mLevelShortcut.OnAnimationEventTriggered += OnAnimationEventTriggered;
        }

        private void OnDestroy()
        {
            _mLevelShortcut.OnLoaded -= OnLoaded;
            _mLevelShortcut.OnReady -= OnReady;
            _mLevelShortcut.OnPreparedToPlayAnimation -= OnPreparedToPlayAnimation;
            _mLevelShortcut.OnPlayFlagAnimation -= OnPlayFlagAnimation;
            _mLevelShortcut.OnAnimationEnded -= OnAnimationEnded;
            _mLevelShortcut.OnAnimationEventTriggered -= OnAnimationEventTriggered;
        }
    }
}
