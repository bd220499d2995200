/*
 * Level-completion action that asks a subclass for map messages and queues each one in
 * MapMessageCentral. TryRun is sealed, so subclasses supply only TryCreateMessage, and NeedsToExit
 * becomes true exactly when at least one message was produced.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseAddMapMessageAction : BaseExitToMapAction
    {
        public abstract IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification);

        protected sealed override Boolean TryRun(LevelIdentification currentLevelIdentification)
        {
            // Materialized once so the sequence is not enumerated twice, once for the count and
            // once for adding, which for an iterator would rerun its logic.
            var messages = TryCreateMessage(currentLevelIdentification).ToArray();

            if (messages.Length > 0)
            {
                messages.ForEach(message =>
                    {
                        MapMessageCentral.Instance.Add(message);
					}
				);
                return true;
            }

            return false;
        }
    }
}
