/*
 * Abstract yes/no test on the current level, which ConditionalAddMapMessageAction and
 * NotConditional compose.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseConditional
    {
        public abstract bool Evaluate(LevelIdentification currentLevelIdentification);
    }
}
