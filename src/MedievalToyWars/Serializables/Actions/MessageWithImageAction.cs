/*
 * Unlock-level message action that yields one MessageWithImage. The message is built from
 * serialized localization session and key pairs for the title and the body, plus a sprite index.
 */
using System.Collections.Generic;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables.Actions;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class MessageWithImageAction : BaseAddMessageWhenUnlockLevelAction
    {
        [SerializeField] protected string _localizedSessionTitle;
        [SerializeField] protected string _localizedKeyTitle;
        [SerializeField] protected string _localizedSessionMessage;
        [SerializeField] protected string _localizedKeyMessage;
        /// <summary>
        /// Sprite index passed unchanged to the message.
        /// </summary>
        [SerializeField] protected int _mapOnlyArtorkSpriteIndex;

        protected override IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification)
        {
            // Each enumeration yields exactly one new message. The argument order must match the
            // MessageWithImage constructor: title pair, message pair, then sprite index.
            yield return new MessageWithImage(_localizedSessionTitle, _localizedKeyTitle, _localizedSessionMessage, _localizedKeyMessage, _mapOnlyArtorkSpriteIndex);
        }
    }
}
