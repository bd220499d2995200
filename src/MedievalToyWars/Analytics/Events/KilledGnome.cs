/*
 * Gnome-kill event with a fixed name and a single flag telling whether diamonds were collected.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class KilledGnome : BaseParametrizedEvent
    {
        private bool _mCollectedDiamonds;

        public KilledGnome(bool collectedDiamonds)
        {
            _mCollectedDiamonds = collectedDiamonds;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return "KilledGnome";
            }
        }

        [EventParameter]
        public string CollectedDiamonds
        {
            get
            {
                // bool.ToString yields "True" or "False", and that exact text is sent.
                return _mCollectedDiamonds.ToString();
            }
        }
        #endregion
    }
}
