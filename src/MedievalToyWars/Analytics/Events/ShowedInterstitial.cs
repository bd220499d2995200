/*
 * Interstitial-shown event named after the scenario, with a flag for whether the interstitial was
 * clicked.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{

    public class ShowedInterstitial : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "ShowedInterstitialOn_{0}";

        private InterstitialScenario mScenario;

        private bool _mClicked;
        public ShowedInterstitial(InterstitialScenario scenario, bool clicked)
        {
            mScenario = scenario;

            _mClicked = clicked;
        }

        #region implemented abstract members of BaseParametrizedEvent
        public override string EventName
        {
            get
            {
                // The scenario is formatted through its ToString, and that text becomes the suffix
                // after ShowedInterstitialOn_.
                return string.Format(EVENT_NAME_FORMAT, mScenario);
            }
        }

        [EventParameter]
        public string Clicked
        {
            get
            {
                return _mClicked.ToString();
            }
        }

        #endregion
    }
}
