/*
 * Unlock-level action that yields a single ShowInterstitialMessage, but only when none is already
 * queued in MapMessageCentral.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ShowInterstitialAction : BaseAddMessageWhenUnlockLevelAction
    {
        protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
        {
            ShowInterstitialMessage showInterstitialMessage = new ShowInterstitialMessage();
            // Because this is an iterator, the check runs when the result is enumerated, not when
            // CreateMessage is called. If a message is already queued, nothing is yielded.
            if (!MapMessageCentral.Instance.ContainsAny(message => message is ShowInterstitialMessage))
            {
                yield return showInterstitialMessage;
            }
        }
    }
}
