using System;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    /// <summary>
    /// Esta ação de nivel serve para indicar que o nivel atual deve provocar o desbloqueamento de um elemento
    /// de mapa qualquer inicialmente escondido. O mapa aparecerá após o termino do nivel.
    /// </summary>
    [Serializable]
    public class OpenMapElementAction : BaseExitToMapAction
    {
        [SerializeField]
        private MapElementIdentification _mapElementToUnlock;

        protected override Boolean TryRun(LevelIdentification currentLevelIdentification)
        {
            // The boolean result becomes NeedsToExit, so the map is shown only when this call
            // returns true.
            return MapUnlocker.UnlockMapElement(this._mapElementToUnlock, true);
        }
    }
}
