/*
 * Purchase event with a fixed name whose only parameter is the item name passed in.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class PurchasedHatOrCannon : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "PurchasedHatOrCannon";

        private string _mHatOrCannonName;

        public PurchasedHatOrCannon(string hatOrCannonName)
        {
            _mHatOrCannonName = hatOrCannonName;    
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
        public string HatOrCannonName
        {
            get
            {
                // Returned exactly as stored, with no fallback, so a null name given to the
                // constructor is what this parameter reads.
                return _mHatOrCannonName;
            }
        }

        #endregion
    }
}
