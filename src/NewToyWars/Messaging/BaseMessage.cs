using UnityEngine;

namespace peldador.NewToyWars.Messaging
{
    /// <summary>
    /// A unit queued in a message central; higher Priority is delivered first.
    /// </summary>
    public abstract class BaseMessage
    {
        #region Métodos e Funções

        /// <summary>
        /// When returns true, the method indicates that the messsage will call the dropHangUpAction to finish the transaction. Return false otherwise.
        /// </summary>
        /// <param name="dropHangUpAction">A action to call when the transaction finished, to deliver the next message.</param>
        /// <returns>True if will call the dropHangUpAction to finish the transaction. False otherwise.</returns>
        public abstract bool Deliver(System.Action dropHangUpAction);

        #endregion Métodos e Funções

        #region Propriedades

        public virtual int Priority
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Checked at delivery time, so a message can drop out after it was queued.
        /// </summary>
        public virtual bool NeedsToDeliver
        {
            get
            {
                return true;
            }
        }

        #endregion Propriedades
    }
}
