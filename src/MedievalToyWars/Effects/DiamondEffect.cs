/*
 * A pooled gem sprite that flies from its current position to a target and reports its arrival.
 * MoveTo builds and starts the position animation and keeps the callback. When the animation ends,
 * the gem destroys itself through its destroy method, then runs the callback and plays the arrival
 * sound. Remove stops a running flight and destroys the gem without any callback, and SetPaused
 * pauses or resumes the current flight.
 */
using peldador.NewToyWars.Destroyer;
using peldador.Utils;
using peldador.Utils.Animations;
using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Effects
{
    [RequireComponent(typeof(BaseObjectDestroyMethod)), RequireComponent(typeof(tk2dBaseSprite)), PoolElementDescriptor("Prefabs/Effects/Diamond", 25)]
    public class DiamondEffect : MonoBehaviour
    {
        private BaseObjectDestroyMethod mBaseObjectDestroyMethod;

        private Action<DiamondEffect> mOnArriveAction;
        private GameobjectPositionAnimation mMoveAnimation;
        private bool mIsMoving;

        #region Mono overrides

        // Use this for initialization
        void Awake()
        {
            mBaseObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
        }

        #endregion

        #region Privates

        private void MoveAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
        {
            // Clearing the flag first makes Remove skip stopping an animation that has already
            // ended.
            mIsMoving = false;

            // Removal happens before the callback, so the callback receives a gem already passed
            // to its destroy method.
            Remove();

            if (mOnArriveAction != null)
            {
                mOnArriveAction(this);
            }

            SoundController.PlayDiamondArrivalEffect();
        }

        #endregion

        #region Publics

        public void MoveTo(Vector3 finalPosition, float moveTime, Action<DiamondEffect> onArriveAction = null)
        {
            mOnArriveAction = onArriveAction;

            // The start point is the transform's position at this call, so callers set the
            // position first.
            mMoveAnimation = new GameobjectPositionAnimation(Providers.SingleTime(moveTime), Providers.Single(finalPosition), Providers.Single(transform.position), false);

            mMoveAnimation.AnimationEnded += MoveAnimationEnded;

            CodeAnimationManager.Instance.ActivateAnimation(mMoveAnimation, gameObject);

            SoundController.PlayDiamondEffect();

            mIsMoving = true;
        }

        public void SetPaused(bool paused)
        {
            // Does nothing until MoveTo has created an animation.
            if (mMoveAnimation != null)
            {
                if (paused)
                {
                    CodeAnimationManager.Instance.PauseAnimation(mMoveAnimation);
                }
                else
                {
                    CodeAnimationManager.Instance.ResumeAnimation(mMoveAnimation);
                }
            }
        }

        public void Remove()
        {
            if (mIsMoving)
            {
                CodeAnimationManager.Instance.StopAndRemoveAnimation(mMoveAnimation);
                mIsMoving = false;
            }

            mBaseObjectDestroyMethod.Destroy();
        }

        #endregion
    }
}
