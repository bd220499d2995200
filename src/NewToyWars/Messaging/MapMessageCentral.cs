/*
 * Provides one shared, lazily created message central for the map; the public constructor still
 * allows separate instances, each with its own queue and events.
 */
namespace peldador.NewToyWars.Messaging
{
    public class MapMessageCentral : BaseMessageCentral
    {
        #region Construtores

        public MapMessageCentral()
            : base()
        {
        }

        #endregion Construtores

        #region Métodos e Funções

        #region Singleton

        private static MapMessageCentral _sInstance = null;

        public static MapMessageCentral Instance
        {
            get
            {
                // Created on the first read of Instance and reused after that.
                if (_sInstance == null)
                {
                    _sInstance = new MapMessageCentral();
                }

                return _sInstance;
            }
        }

        #endregion Singleton

        #endregion Métodos e Funções
    }
}
