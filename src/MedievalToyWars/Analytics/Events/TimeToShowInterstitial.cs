/*
 * Records a moment when an interstitial could be shown, with whether one was available and from
 * which provider. The two public constructors fix the flag: the parameterless one means none was
 * available, and the string one means one was. Both pass through to the private constructor.
 */
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{

    public class TimeToShowInterstitial : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "TimeToShowInterstitial";

        private bool _mWasAnyInterstitialAvailable;
        private string _mProviderName;

        public TimeToShowInterstitial() : this(false, null)
        {

        }

        public TimeToShowInterstitial(string provider) : this(true, provider)
        {

        }

        private TimeToShowInterstitial(bool wasAnyInterstitialAvailable, string provider)
        {
            _mWasAnyInterstitialAvailable = wasAnyInterstitialAvailable;

            // The provider is stored only when something was available, so the no-argument path
            // leaves it null.
            if (wasAnyInterstitialAvailable)
            {
                _mProviderName = provider;
            }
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
        public string WasAnyInterstitialAvailable
        {
            get
            {
                return _mWasAnyInterstitialAvailable.ToString();
            }
        }


        [EventParameter]
        public string Provider
        {
            get
            {
                // Null when no interstitial was available; otherwise the string given, which may
                // itself be null.
                return _mProviderName;
            }
        }
        #endregion
    }
}
