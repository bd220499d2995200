/*
 * Mine-unlock event with a fixed name. Its one flag, sent as "True" or "False", tells whether the
 * mine's diamonds were collected.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class UnlockedAMine : BaseParametrizedEvent
    {
        private bool _mCollectedItsDiamonds;

        public UnlockedAMine(bool collectedItsDiamonds)
        {
            _mCollectedItsDiamonds = collectedItsDiamonds;
        }

        #region implemented abstract members of BaseParametrizedEvent
        public override string EventName
        {
            get
            {
                return "UnlockedAMine";
            }
        }

        [EventParameter]
        public string CollectedItsDiamonds
        {
            get
            {
                return _mCollectedItsDiamonds.ToString();
            }
        }
        #endregion
    }
}
