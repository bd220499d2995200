/*
 * Reports how many tries the first three-star win on a level took. The event is named after the
 * level, and the count is read from SaveManagerAdditions when requested.
 */
using peldador.Analytics;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Databases;

namespace peldador.MedievalToyWars.Analytics
{
    public class NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime : BaseParametrizedEvent
    {
        private const string EVENT_NAME_FORMAT = "NumberOfTriesNeededToBeatLevel_{0}_With3Stars";

        private LevelIdentification mLevelIdentification;

        public NumberOfTriesNeededToBeatLevelWith3StarsForTheFirstTime(LevelIdentification levelIdentification)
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
                // Fetched from saved data on each read, so the instance holds only the level and
                // no count of its own.
                return SaveManagerAdditions.GetNumberOfTriesNeededToBeatLevelWith3Stars(mLevelIdentification).ToString();
            }
        }
        #endregion
    }
}
