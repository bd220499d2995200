/*
 * Per-level variant of the gnome-spawn event. The level's underscore string is appended to the
 * name, and whether the gnome was killed is the only parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class SpawnedGnomeOnLevel : BaseParametrizedEvent
    {
        private const string SPAWNED_GNOME_ON_LEVEL_EVENT_NAME_FORMAT = "SpawnedGnomeOnLevel_{0}";
        private LevelIdentification mLevelIdentification;
        private bool _mKilledTheGnome;

        public SpawnedGnomeOnLevel(LevelIdentification levelIdentification, bool killedTheGnome)
        {
            mLevelIdentification = levelIdentification;
            _mKilledTheGnome = killedTheGnome;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // Each level produces a distinct event name built from ToUnderscoreString.
                return string.Format(SPAWNED_GNOME_ON_LEVEL_EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString());
            }
        }

        [EventParameter]
        public string KilledTheGnome
        {
            get
            {
                return _mKilledTheGnome.ToString();
            }
        }
        #endregion
    }
}
