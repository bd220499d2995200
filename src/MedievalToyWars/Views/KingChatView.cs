/*
 * Shows a king chat dialog. The data pack gives the text and an optional OK action, and the chat
 * is re-parented onto `_kingChatAnchor`. Typing starts only once the layer's entry effect has
 * finished. Pressing OK, or Escape when the chat is not typing, runs the action and then removes
 * the layer.
 */
using System;

using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.Utils.LayerSystem;

using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections]
    public class KingChatView : BaseKingChatView
    {
        [SerializeField]
        private GameObject _kingChatAnchor;

        private Action mOkAction;
        #region IInputReceivable implementation

        public override void OnStart()
        {
        }
        /// <summary>
        /// Runs the OK action before the layer is removed, so the callback still sees this view in
        /// place. A null action just skips to the removal.
        /// </summary>
        private void OkOnClick()
        {
            if (this.mOkAction != null)
            {
                this.mOkAction();
            }
            LayerManager.Instance.RemoveLayer(base.gameObject, false, true);
        }
        public override void OnLayerEffectFinished(bool removing)
        {
            // The effect also finishes on removal, so this check keeps the chat from starting to
            // type again while it closes.
            if (!removing)
            {
                KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
            }
        }

        #endregion

        protected override void OnDataPackReceived(object dataPack, KingChat kingChat)
        {
            var kingChatDP = (KingChatDatapack)dataPack;
            this.mOkAction = kingChatDP.OkAction;

            kingChat.transform.parent = this._kingChatAnchor.transform;
            kingChat.transform.localPosition = Vector3.zero;

            // `OkOnClick` is passed as the chat's OK handler, so the chat's button and Escape both
            // take the same close path.
            kingChat.Initialize(this, KingChatMode.TypingMachine, kingChatDP.Text, true, this.OkOnClick);
            kingChat.OkPosition = KingChatOkPositions.BottomCenter;
        }

        protected override void OnEscapeKeyDownWhenNotTyping()
        {
            OkOnClick();
        }

    }
}
