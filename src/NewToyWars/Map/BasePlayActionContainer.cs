using System;

namespace peldador.NewToyWars.Map
{
    /// <summary>
    /// One queued step of an AnimationPlayer.
    /// </summary>
    public abstract class BasePlayActionContainer
    {
        #region Construtores

        protected BasePlayActionContainer()
        {
        }

        #endregion Construtores

        #region Propriedades

        /// <summary>
        /// How long the player waits before the next step when Run returns false.
        /// </summary>
        public abstract float SecondsToPlayNextAnimation { get; }

        #endregion Propriedades

        #region Métodos e Funções

        /// <summary>
        /// Returns true when the step will call dropHangUpAction itself to let the next one start.
        /// </summary>
        public abstract bool Run(Action dropHangUpAction, int remainingNumberOfActions);

        #endregion Métodos e Funções
    }
}
