/*
 * Trajectory-offer event with a fixed name. The level and whether the offer was accepted are sent
 * as parameters.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OfferedTrajectory : BaseParametrizedEvent
    {
        private LevelIdentification _mLevel;
        private bool _mAcceptedOffer;

        public OfferedTrajectory(LevelIdentification level, bool acceptedOffer)
        {
            _mLevel = level;
            _mAcceptedOffer = acceptedOffer;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return "OfferedTrajectory";
            }
        }

        [EventParameter]
        public string Level
        {
            get
            {
                // The level is a parameter value rather than part of the name, so every level
                // reports under the same event name.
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
