using System;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using UnityEngine;

namespace peldador.NewToyWars.Serializables.Actions
{
    /// <summary>
    /// Esta ação frente à um nível tenta desbloquear um grupo para que possa ser visibilizado na
    /// tela de mapa. Na verdade a ação tenta desbloquear o grupo referenciado, abrindo um nivel 
    /// do mesmo para progresso do jogador, e depois que o nível for vitorioso, o grupo estará livre.
    /// </summary>
    [Serializable]
    public class OpenGroupAction : BaseExitToMapAction
    {
        [SerializeField]
        private GroupIdentification _group;

        /// <summary>
        /// Este método executa a ação de tentar desbloquear o grupo que ela controla.
        /// </summary>
        /// <param name="currentLevelIdentification">Qual é nivel que foi executado para poder efetuar esta ação</param>
        protected override Boolean TryRun(LevelIdentification currentLevelIdentification)
        {
            // Success means at least one level of the group was unlocked. An empty result means no
            // exit to the map.
            var success = MapUnlocker.ShowLevelsAndTryUnlockFirstPossible(this._group).Length > 0;
            return success;
        }
    }
}
