/*
 * Unlock-level action that yields one SimpleMessage built from a serialized localization session
 * and key.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class SimpleMessageAction : BaseAddMessageWhenUnlockLevelAction
    {
        [SerializeField] private string _localizedMessageSession;
        [SerializeField] private string _localizedMessageKey;
        
        protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
        {
            // Each enumeration creates a new message. No duplicate check against the queue is made
            // here, unlike the interstitial actions.
            yield return new SimpleMessage(_localizedMessageSession, _localizedMessageKey);
        }
    }
}
