/*
 * Conditional that ignores the level it is given and passes only when saved data reports the
 * configured level group constraint as free.
 */
namespace peldador.MedievalToyWars.Serializables.Actions {
    public class IsLevelConstraintUnlockConditional : peldador.NewToyWars.Serializables.Actions.BaseConditional {
        [peldador.NewToyWars.Attributes.LevelConstraint][UnityEngine.SerializeField]peldador.NewToyWars.Levels.Identification.LevelIdentification _constraint;
        public IsLevelConstraintUnlockConditional() {
        }
        public override bool Evaluate(peldador.NewToyWars.Levels.Identification.LevelIdentification currentLevelIdentification) {
            // The result depends only on the serialized _constraint and the saved state.
            return peldador.NewToyWars.SaveManager.IsGroupConstraintFree(_constraint);
        }
    }
}
