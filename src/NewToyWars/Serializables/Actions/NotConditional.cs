/*
 * Inverts the configured condition for the current level, so an existing condition can be used
 * negated, for example inside ConditionalAddMapMessageAction.
 */
using System;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    [Serializable]
    public sealed class NotConditional : BaseConditional
    {
        [SerializeField]
        private BaseConditional _conditional;

        public override bool Evaluate(LevelIdentification currentLevelIdentification)
        {
            return !this._conditional.Evaluate(currentLevelIdentification);
        }
    }
}
