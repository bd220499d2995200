/*
 * Conditional that checks the saved state of one serialized level, not the level passed in.
 */
namespace peldador.MedievalToyWars.Serializables.Actions {
    public class IsLevelUnlockedConditional : peldador.NewToyWars.Serializables.Actions.BaseConditional {
        [UnityEngine.SerializeField]peldador.NewToyWars.Levels.Identification.LevelIdentification _level;
        public IsLevelUnlockedConditional() {
        }
        public override bool Evaluate(peldador.NewToyWars.Levels.Identification.LevelIdentification currentLevelIdentification) {
            peldador.NewToyWars.LevelStates levelState = peldador.NewToyWars.SaveManager.GetLevelState(_level).LevelState;
            // Accomplished counts as well as Unlocked, so a finished level still passes. Any other
            // state yields false.
            return (levelState == peldador.NewToyWars.LevelStates.Unlocked || levelState == peldador.NewToyWars.LevelStates.Accomplished);
        }
    }
}
