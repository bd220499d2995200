/*
 * Produces map messages only while the current level's saved state is not Accomplished; once it
 * is, TryCreateMessage returns an empty sequence and the base action reports no exit. Subclasses
 * supply the messages through CreateMessage.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseAddMessageWhenUnlockLevelAction : BaseAddMapMessageAction
    {
        /// <summary>
        /// True only for the Accomplished state; saved stars play no part.
        /// </summary>
        private Boolean IsLevelUnlocked(LevelIdentification levelIdentification)
        {
            var levelState = SaveManager.GetLevelState(levelIdentification);

            return levelState.LevelState == LevelStates.Accomplished;
        }

        protected abstract IEnumerable<BaseMessage> CreateMessage(LevelIdentification currentLevelIdentification);

        public sealed override IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification)
        {
            if (!IsLevelUnlocked(currentLevelIdentification))
            {
                return CreateMessage(currentLevelIdentification);
            }

            return IEnumerableExtensions.Empty<BaseMessage>();
        }
    }
}
