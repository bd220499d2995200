/*
 * Reports how many tries the first win on a level took. The event is named after the level, and
 * the count is read from SaveManagerAdditions.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Analytics
{
    public class NumberOfTriesNeededToBeatLevelForTheFirstTime : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "NumberOfTriesNeededToBeatLevel_{0}_ForTheFirstTime";

        private LevelIdentification mLevelIdentification;

        public NumberOfTriesNeededToBeatLevelForTheFirstTime(LevelIdentification levelIdentification)
        {
            mLevelIdentification = levelIdentification;
        }
       
        #region implemented abstract members of BaseParametrizedEvent

        public override string EventName
        {
            get
            {
                return string.Format(EVENT_NAME_FORMAT, mLevelIdentification.ToUnderscoreString());
            }
        }

        [EventParameter]
        public string NumberOfTries
        {
            get
            {
                // Read from saved data when the property is accessed, not when the event is built,
                // so it reflects the saved count at reporting time.
                return SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevel(mLevelIdentification).ToString();
            }
        }
        #endregion
    }
}
