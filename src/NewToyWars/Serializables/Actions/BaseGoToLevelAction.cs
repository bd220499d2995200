/*
 * Level-completion action that picks the next level through the subclass's FindLevelToGo and tries
 * to unlock it with MapUnlocker. NextLevel holds that level only if unlocking succeeded and is
 * null otherwise, and CanAdvance reports which case applies; before Run, NextLevel is null and
 * CanAdvance returns false.
 */
using System;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseGoToLevelAction : ILevelCompletedAction
    {
        private LevelIdentification _mNextLevel;

        public LevelIdentification NextLevel { get { return this._mNextLevel; } }

        public Boolean CanAdvance()
        {
            return this._mNextLevel != null;
        }

        public void Run(LevelIdentification currentLevelIdentification)
        {
            var nextLevel = this.FindLevelToGo(currentLevelIdentification);
            var success = MapUnlocker.TryUnlockLevel(nextLevel);

            this._mNextLevel = (success) ? nextLevel : null;
        }

        protected abstract LevelIdentification FindLevelToGo(LevelIdentification currentLevelIdentification);
    }
}
