/*
 * Records the player's answer to a review offer on a level. The level goes into the event name,
 * and the choice is sent as the only parameter.
 */
using peldador.Analytics;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Analytics.Events
{
    public class OfferedReviewOnLevel : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "OfferedReviewOnLevel_{0}";

        public enum ReviewChoiceValues
        {
            Sure,
            Never,
            Later
        }

        private LevelIdentification mLevelIdentification;
        private ReviewChoiceValues _mReviewChoice;

        public OfferedReviewOnLevel(LevelIdentification levelIdentification, ReviewChoiceValues reviewChoice)
        {
            mLevelIdentification = levelIdentification;
            _mReviewChoice = reviewChoice;
        }

        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                // Each level produces a distinct event name built from ToUnderscoreString, so no
                // level parameter is needed.
                return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString());
            }
        }

        [EventParameter]
        public string ReviewChoice
        {
            get
            {
                // Sends the enum member name: Sure, Never or Later.
                return _mReviewChoice.ToString();
            }
        }
        #endregion
    }
}
