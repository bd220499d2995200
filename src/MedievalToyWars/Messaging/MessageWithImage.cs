/*
 * Map message that shows the king chat view with an artwork image and releases the hang-up when
 * that view's callback fires; subclasses add work before calling this Deliver.
 */
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils.LayerSystem;
using System;

namespace peldador.MedievalToyWars.Messaging
{
    public class MessageWithImage : BaseMessage
    {
        #region Fields

        /// <summary>
        /// Titles and messages are kept as localization session and key pairs and passed to the
        /// view's datapack unchanged.
        /// </summary>
        private string mLocalizedSessionTitle;
        private string mLocalizedKeyTitle;
        private string mLocalizedSessionMessage;
        private string mLocalizedKeyMessage;
        private int mMapOnlyArtorkSpriteIndex;

        #endregion

        #region Constructors

        public MessageWithImage(string localizedSessionTitle, string localizedKeyTitle,
                                string localizedSessionMessage, string localizedKeyMessage,
                                int mapOnlyArtworkSpriteIndex)
        {
            mLocalizedSessionTitle = localizedSessionTitle;
            mLocalizedKeyTitle = localizedKeyTitle;
            mLocalizedSessionMessage = localizedSessionMessage;
            mLocalizedKeyMessage = localizedKeyMessage;
            mMapOnlyArtorkSpriteIndex = mapOnlyArtworkSpriteIndex;
        }

        #endregion

        #region BaseMessage Methods

        /// <summary>
        /// Returns true because the hang-up is deferred: the lambda in the datapack calls it when
        /// the view invokes that callback.
        /// </summary>
        public override bool Deliver(Action dropHangUpAction)
        {
            var view = ViewLoader.Instance.LoadView(ViewsNames.KingChatWithImageView);
            var datapack = new KingChatWithImageDatapack(this.mLocalizedSessionTitle,
                                                         this.mLocalizedKeyTitle,
                                                         this.mLocalizedSessionMessage,
                                                         this.mLocalizedKeyMessage,
                                                         this.mMapOnlyArtorkSpriteIndex,
                                                         null,
                                                         () => { dropHangUpAction(); });
            LayerManager.Instance.AddLayerOnTop(view, true, datapack, false, false);
            return true;
        }

        #endregion
    }
}
