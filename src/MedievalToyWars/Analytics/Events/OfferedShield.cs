/*
 * Shield-offer event with a fixed name. The level travels as a parameter, alongside whether the
 * offer was accepted.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OfferedShield : BaseParametrizedEvent
    {
        private LevelIdentification _mLevel;
        private bool _mAcceptedOffer;

        public OfferedShield(LevelIdentification level, bool acceptedOffer)
        {
            _mLevel = level;
            _mAcceptedOffer = acceptedOffer;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return "OfferedShield";
            }
        }

        [EventParameter]
        public string Level
        {
            get
            {
                // The same underscore form that other events put in their names, sent here as a
                // value so that all levels share one event name.
                return _mLevel.ToUnderscoreString();
            }
        }

        [EventParameter]
        public string AcceptedOffer
        {
            get
            {
                return _mAcceptedOffer.ToString();
            }
        }
        #endregion
    }
}
