/*
 * Gnome-spawn event with a fixed name. It reports whether the spawned gnome was killed as "True"
 * or "False" text.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class SpawnedGnome : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "SpawnedGnome";
        private bool mKilledTheGnome;

        public SpawnedGnome(bool killedTheGnome)
        {
            mKilledTheGnome = killedTheGnome;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return EVENT_NAME;
            }
        }

        [EventParameter]
        public string KilledTheGnome
        {
            get
            {
                return mKilledTheGnome.ToString();
            }
        }

        #endregion


    }
}
