/*
 * Records, during a first session, whether the player closed the game or opened the first level,
 * and how many seconds had passed. The event name is fixed, and both values are stored by the
 * constructor and turned into strings only when read.
 */
using System;
using peldador.Analytics;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class FirstSessionClosedTheGameOrOpenedFirstLevel : BaseParametrizedEvent
    {
        private const string EVENT_NAME = "FirstSession_ClosedTheGameOrOpenedFirstLevel";

        public enum Actions
        {
            ClosedTheGame,
            OpenedFirstLevel
        }

        private Actions _mAction;
        private int _mSecondsWaited;

        public FirstSessionClosedTheGameOrOpenedFirstLevel(Actions action, int secondsWaited)
        {
            _mAction = action;
            _mSecondsWaited = secondsWaited;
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
        public string Action
        {
            get
            {
                // Enum ToString returns the member name, so this sends either ClosedTheGame or
                // OpenedFirstLevel for the two defined values.
                return _mAction.ToString();
            }
        }

        [EventParameter]
        public string SecondsWaitedAfterFlagAnimations
        {
            get
            {
                // Sent as plain integer text, with no banding.
                return _mSecondsWaited.ToString();
            }
        }
        #endregion
    }
}
