/*
 * Image message that first creates an UnlockedCampaignFreeLevelsListener for its chapter and then
 * shows the base class's chat view.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.NewToyWars.Levels.Identification;
using System;

namespace peldador.MedievalToyWars.Messaging
{
    public class ChapterDemoUnlockMessage : MessageWithImage
    {
        #region Fields

        /// <summary>
        /// Chapter handed to the listener at delivery.
        /// </summary>
        private ChapterIdentification mChapterIdentification;

        #endregion

        #region Constructors

        public ChapterDemoUnlockMessage(ChapterIdentification chapterIdentification,
                                        string localizedSessionTitle, string localizedKeyTitle,
                                        string localizedSessionMessage, string localizedKeyMessage,
                                        int mapOnlyArtworkSpriteIndex)
            : base(localizedSessionTitle, localizedKeyTitle,
                   localizedSessionMessage, localizedKeyMessage,
                   mapOnlyArtworkSpriteIndex)
        {
            this.mChapterIdentification = chapterIdentification;
        }

        #endregion

        #region BaseMessage Methods

        /// <summary>
        /// The listener is created on every delivery before the base view opens. The base then
        /// returns true, leaving the hang-up to the view's callback.
        /// </summary>
        public override bool Deliver(Action dropHangUpAction)
        {
            UnlockedCampaignFreeLevelsListener.Create(mChapterIdentification);

            return base.Deliver(dropHangUpAction);
        }

        #endregion
    }
}
