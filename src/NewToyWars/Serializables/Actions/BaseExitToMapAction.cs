/*
 * Level-completion action that stores the result of the subclass's TryRun as NeedsToExit.
 * NeedsToExit is false until Run is called and afterwards holds the result of the latest run.
 */
using System;
using peldador.NewToyWars.Levels.Identification;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    public abstract class BaseExitToMapAction : ILevelCompletedAction
    {
        private Boolean _mNeedsToExit;

        [HideInInspector]
        public Boolean NeedsToExit { get { return this._mNeedsToExit; } }

        public void Run(LevelIdentification currentLevelIdentification)
        {
            this._mNeedsToExit = this.TryRun(currentLevelIdentification);
        }

        protected abstract Boolean TryRun(LevelIdentification currentLevelIdentification);
    }
}
