using peldador.MedievalToyWars.InterfaceElements;
using UnityEngine;

namespace peldador.MedievalToyWars
{
    /// <summary>
    /// Process-wide flag marking a loaded game as outdated; it lives only in memory and is not
    /// persisted here.
    /// </summary>
    public static class RestartAdvisor
    {
        #region Private Variables
        private static bool _sNeedsToRestart = false;
        #endregion

        #region Properties
        public static bool NeedsToRestart
        {
            get
            {
                return _sNeedsToRestart;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// This method is used in order to cancel the restart information loaded 
        /// </summary>
        public static void ClearAdvise()
        {
            // Existing restart buttons are not notified here, so they keep their current state
            // until they re-evaluate.
            _sNeedsToRestart = false;
        }
        
        /// <summary>
        /// This method is used in order to notify to the system that the loaded game 
        /// is outdated, and the player must try to restart the map.
        /// </summary>
        public static void Advise()
        {
            _sNeedsToRestart = true;

            // Buttons already in the scene are told to re-evaluate immediately; ones created later
            // must read NeedsToRestart themselves.
            RestartButton[] restartButtons = Object.FindObjectsOfType<RestartButton>();
            foreach (RestartButton restartButton in restartButtons)
                restartButton.EvaluateRestartAdvisor();
        }
        #endregion
    }
}
