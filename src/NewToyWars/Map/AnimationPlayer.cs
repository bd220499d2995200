using System;
using System.Collections.Generic;
using peldador.Utils;

namespace peldador.NewToyWars.Map
{
    /// <summary>
    /// Plays a queue of animation steps one after another. A step either hands back control
    /// itself, or the next one starts after the step's play time.
    /// </summary>
    public class AnimationPlayer
    {
        #region Construtores

        public AnimationPlayer(Queue<BasePlayActionContainer> actionsToPlay)
        {
            this.mActionsToPlay = actionsToPlay;
        }

        #endregion Construtores

        #region Campos

        private Queue<BasePlayActionContainer> mActionsToPlay;
        private bool mIsFinished;

        /// <summary>
        /// Counts the steps started, so a step handing back control late cannot start another one
        /// twice.
        /// </summary>
        private int mStartedActions;

        #endregion Campos

        #region Eventos

        public event Action<AnimationPlayer> OnFinish;

        public event Action<AnimationPlayer, BasePlayActionContainer> OnPlayItem;

        #endregion Eventos

        #region Métodos e Funções

        public void Play()
        {
            this.PlayNext();
        }

        /// <summary>
        /// Stops waiting for the next step and finishes at once.
        /// </summary>
        public void Interrupt()
        {
            GameTimeScheduler.RemoveAll(this.PlayNext);
            this.Finish();
        }

        private void PlayNext()
        {
            if (this.mIsFinished)
            {
                return;
            }

            if (this.mActionsToPlay.Count == 0)
            {
                this.Finish();
                return;
            }

            var action = this.mActionsToPlay.Dequeue();
            var actionNumber = ++this.mStartedActions;

            if (this.OnPlayItem != null)
            {
                this.OnPlayItem(this, action);
            }

            Action dropHangUpAction = () =>
            {
                if (actionNumber == this.mStartedActions)
                {
                    this.PlayNext();
                }
            };

            if (!action.Run(dropHangUpAction, this.mActionsToPlay.Count))
            {
                GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, this.PlayNext, 1, action.SecondsToPlayNextAnimation);
            }
        }

        private void Finish()
        {
            if (this.mIsFinished)
            {
                return;
            }

            this.mIsFinished = true;

            if (this.OnFinish != null)
            {
                this.OnFinish(this);
            }
        }

        #endregion Métodos e Funções
    }
}
