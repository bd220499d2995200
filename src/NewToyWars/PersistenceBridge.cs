/*
 * Holds one process-wide persistence manager, which stays null until Initialize runs, so
 * Initialize must be called before anything reads PersistenceManager, SaveManager included.
 * Initialize builds a buffered manager over Unity file storage whose data passes through a
 * symmetric cipher made from key and vector.
 */
using peldador.Utils.Persistence;
using peldador.Utils.Security;
using System;

namespace peldador.NewToyWars
{
    public static class PersistenceBridge
    {
        private static PersistenceManager _sPersistenceManagerInstance = null;

        public static PersistenceManager PersistenceManager
        {
            get
            {
                return _sPersistenceManagerInstance;
            }
        }

        public static void Initialize(String key, String vector, String salt)
        {
            _sPersistenceManagerInstance = new BufferedPersistenceManager(
                new DefaultUnityPersistenceFileInterface(),
                new SafePersistenceManagerPostProcessor(
                    new SymmetricCryptoProcessor(key, vector),
                    true)
                );
        }
    }
}
