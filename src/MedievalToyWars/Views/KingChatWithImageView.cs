/*
 * Shows a king chat dialog with a localized upper-case title, an artwork sprite and a typed
 * message, all taken from the data pack. The chat types once the layer's entry effect has
 * finished. Two exits exist: the chat's OK, or Escape when not typing, removes the layer and then
 * runs the OK action, while the close button only removes the layer. The close action runs when
 * `OnLayerEffectFinished` reports a removal, which follows either exit.
 */
using System;

using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;

using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    [RestrictNumberOfUsedCollections(2)]
    public class KingChatWithImageView : BaseKingChatView
    {
        [SerializeField]
        private GameObject _closeButton;

        [SerializeField]
        private tk2dTextMesh _titleTextMesh;

        [SerializeField]
        private tk2dBaseSprite _image;
        [SerializeField]
        private GameObject _kingChatAnchor;

        /// <summary>
        /// This action is set from the data pack and runs only on the OK/Escape path. It is null
        /// when the pack gives none.
        /// </summary>
        private Action mOkAction;
        /// <summary>
        /// This action runs on removal whichever way the dialog was closed, so it can hold cleanup
        /// shared by both exits.
        /// </summary>
        private Action mOnCloseAction;
        private void Awake()
        {
            // Only the release callback closes the dialog, without the OK action; the press
            // callback does nothing.
            this.RegisterButtonAction(this._closeButton.name, (GameObject gameObject) => { }, (GameObject gameobject) => LayerManager.Instance.RemoveLayer(this.gameObject, false, true));
        }
        #region IInputReceivable implementation

        public override void OnStart()
        {
        }
        /// <summary>
        /// Unlike the plain king chat view, this removes the layer before invoking the OK action.
        /// </summary>
        private void Close()
        {
            LayerManager.Instance.RemoveLayer(base.gameObject, false, true);

            if (this.mOkAction != null)
            {
                this.mOkAction();
            }
        }
        /// <summary>
        /// Entry starts typing and removal fires the close action, so the same callback serves both
        /// directions.
        /// </summary>
        public override void OnLayerEffectFinished(bool removing)
        {
            if (!removing)
            {
                KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
            }
            else if (mOnCloseAction != null)
            {
                this.mOnCloseAction();
            }
        }

        #endregion

        protected override void OnDataPackReceived(object dataPack, KingChat kingChat)
        {
            var kingChatWithImageDP = (KingChatWithImageDatapack)dataPack;
            this.mOkAction = kingChatWithImageDP.OkAction;
            this.mOnCloseAction = kingChatWithImageDP.CloseAction;

            // The sprite id comes straight from the data pack and is applied to whatever
            // collection `_image` already uses.
            this._image.spriteId = kingChatWithImageDP.MapOnlyArtworkSpriteIndex;
            // The title is upper-cased with invariant culture, so the result does not depend on
            // the device locale.
            TextMeshFormatter.FormatTextMeshFollowingTemplate(
                new Tk2dTextMeshContainer(this._titleTextMesh),
                LocalizationManager.GetText(kingChatWithImageDP.LocalizedSessionTitle, kingChatWithImageDP.LocalizedKeyTitle).ToUpperInvariant(), true);

            var message = LocalizationManager.GetText(kingChatWithImageDP.LocalizedSessionMessage, kingChatWithImageDP.LocalizedKeyMessage);

            kingChat.transform.parent = this._kingChatAnchor.transform;
            kingChat.transform.localPosition = Vector3.zero;

            kingChat.Initialize(this, KingChatMode.TypingMachine, message, true, this.Close);
            // The OK button sits bottom-right here, and bottom-centre in the plain king chat view.
            kingChat.OkPosition = KingChatOkPositions.BottomRight;
        }

        protected override void OnEscapeKeyDownWhenNotTyping()
        {
            Close();
        }
    }
}
