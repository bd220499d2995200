/*
 * Wraps another map-message action and passes its messages on only when the configured condition
 * holds for the current level, yielding nothing otherwise. As an iterator, it checks the condition
 * and runs the inner action only when the result is enumerated, which BaseAddMapMessageAction does
 * at once through ToArray.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    [Serializable]
    public sealed class ConditionalAddMapMessageAction : BaseAddMapMessageAction
    {
        [SerializeField]
        private BaseAddMapMessageAction _mapMessageAction;

        [SerializeField]
        private BaseConditional _conditional;

        public override IEnumerable<BaseMessage> TryCreateMessage(LevelIdentification currentLevelIdentification)
        {
            if (this._conditional.Evaluate(currentLevelIdentification))
            {
                foreach (var message in this._mapMessageAction.TryCreateMessage(currentLevelIdentification))
                {
                    yield return message;
                }
            }
        }
    }
}
