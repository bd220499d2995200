/*
 * Store-opened event with a fixed name. Its single Origin parameter is the intent passed to the
 * constructor, converted with ToString.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{

    public class OpenedStore : BaseParametrizedEvent
    {
        private OpenStoreIntent _mOpenStoreIntent;

        public OpenedStore(OpenStoreIntent openStoreIntent)
        {
            _mOpenStoreIntent = openStoreIntent;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return "OpenedStore";
            }
        }

        [EventParameter]
        public string Origin
        {
            get
            {
                return _mOpenStoreIntent.ToString();
            }
        }
        #endregion
    }
}
