/*
 * Level-completed action that enables the video reward flag when the level's saved state is not
 * yet Accomplished.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class UnlockVideoRewardAction : ILevelCompletedAction
    {
        public void Run(LevelIdentification currentLevelIdentification)
        {
            LevelStateContainer levelState = NewToyWars.SaveManager.GetLevelState(currentLevelIdentification);
            // Replaying an already accomplished level leaves the flag untouched, and this action
            // never sets it to false.
            if (levelState.LevelState != NewToyWars.LevelStates.Accomplished)
            {
                SaveManagerAdditions.SetCanShowVideoReward(true);
            }
        }
    }
}
