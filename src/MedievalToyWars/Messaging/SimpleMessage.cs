/*
 * Shows one localized line in the king chat view as a queued message, looking the text up by
 * session and key at delivery time. It runs the stored hang-up action when the view's datapack
 * callback fires.
 */
using System;

using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Messaging;
using peldador.Utils;
using peldador.Utils.LayerSystem;

namespace peldador.MedievalToyWars.Messaging
{
    public class SimpleMessage : BaseMessage
    {
        #region Attributes
        private string mLocalizedMessageSession;
        private string mLocalizedMessageKey;
        private Action mDropHangUpAction;
        #endregion


        #region Constructor
        public SimpleMessage(string localizedMessageSession, string localizedMessageKey) : base()
        {            
            mLocalizedMessageSession = localizedMessageSession;
            mLocalizedMessageKey = localizedMessageKey;
        }
        #endregion


        #region BaseMessage implementation
        public override bool Deliver(Action dropHangUpAction)
        {            
            mDropHangUpAction = dropHangUpAction;

            UnityEngine.GameObject dialogueView = ViewLoader.Instance.LoadView(ViewsNames.KingChatView);
            LayerManager.Instance.AddLayerOnTop(dialogueView, true, new KingChatDatapack(LocalizationManager.GetText(mLocalizedMessageSession, mLocalizedMessageKey), () => 
            {
                mDropHangUpAction();
            }));

            // Delivery always reports success; completion is signalled only through the hang-up
            // action.
            return true;
        }
        #endregion
    }
}
