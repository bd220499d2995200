/*
 * Message central for level-end messages, shared through a single lazily created Instance.
 */
using peldador.NewToyWars.Messaging;

namespace peldador.MedievalToyWars.Messaging
{
    public class LevelEndedMessageCentral : BaseMessageCentral
    {
        #region Fields

        private static LevelEndedMessageCentral _sInstance;
        #endregion

        public LevelEndedMessageCentral()
            : base()
        {

        }

        #region Properties

        /// <summary>
        /// Created on first access and reused by every later call.
        /// </summary>
        public static LevelEndedMessageCentral Instance
        {
            get
            {
                if (_sInstance == null)
                {
                    _sInstance = new LevelEndedMessageCentral();
                }

                return _sInstance;
            }
        }
        #endregion
    }
}
