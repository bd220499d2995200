/*
 * Holds one queued animation step: the player, the animation type to play and a delay. Run
 * forwards the queue's completion callback and remaining count to the player's
 * PlayMapElementAnimation and returns the player's result unchanged.
 */
using System;

namespace peldador.NewToyWars.Map
{
    /// <summary>
    /// MapElementIdentification meets the IComparable constraint, so it can be used as
    /// TIdentification.
    /// </summary>
    public class PlayActionContainer<TAnimationType, TIdentification> : BasePlayActionContainer

        where TIdentification : IComparable<TIdentification>
    {
        #region Construtores

        /// <summary>
        /// All three fields are set only here and exposed only through getters, so a step cannot
        /// change after it is built.
        /// </summary>
        public PlayActionContainer(IElementAnimationPlayer<TAnimationType, TIdentification> animationPlayer, TAnimationType animationTypeToPlay, float secondsToPlayNextAnimation)
            : base()
        {
            this._mAnimationPlayer = animationPlayer;
            this._mAnimationTypeToPlay = animationTypeToPlay;
            this._mSecondsToPlayNextAnimation = secondsToPlayNextAnimation;
        }

        #endregion Construtores

        #region Campos

        private IElementAnimationPlayer<TAnimationType, TIdentification> _mAnimationPlayer;
        private TAnimationType _mAnimationTypeToPlay;
        private float _mSecondsToPlayNextAnimation;

        #endregion Campos

        #region Propriedades

        public IElementAnimationPlayer<TAnimationType, TIdentification> AnimationPlayer { get { return this._mAnimationPlayer; } }

        public TAnimationType AnimationTypeToPlay { get { return this._mAnimationTypeToPlay; } }

        /// <summary>
        /// Overrides the base value with the delay given to the constructor.
        /// </summary>
        public override float SecondsToPlayNextAnimation { get { return this._mSecondsToPlayNextAnimation; } }

        #endregion Propriedades

        #region Métodos e Funções

        public override bool Run(Action dropHangUpAction, int remainingNumberOfActions)
        {
            return this.AnimationPlayer.PlayMapElementAnimation(this.AnimationTypeToPlay, dropHangUpAction, remainingNumberOfActions);
        }

        #endregion Métodos e Funções
    }
}
