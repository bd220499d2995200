/*
 * Stores one pending flag per level and flag animation in SaveManager, so every read and write
 * goes straight to the save data. Levels are listed from ChaptersDatabase, chapter by chapter. The
 * single instance is reached through Instance, and the private constructor keeps other code from
 * making more.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Map
{
    /// <summary>
    /// Pending flag animations of the levels, saved through SaveManager.
    /// </summary>
    public class FlagAnimationSetter : BaseElementAnimationSetter<LevelIdentification, LevelShortcut, FlagAnimationType>
    {
        #region Construtores

        private FlagAnimationSetter()
            : base()
        {
        }

        #endregion Construtores

        #region Métodos e Funções

        #region Singleton

        private static FlagAnimationSetter _sInstance = null;

        public static FlagAnimationSetter Instance
        {
            get
            {
                // Made on the first read of Instance and kept for the rest of the run.
                if (_sInstance == null)
                {
                    _sInstance = new FlagAnimationSetter();
                }

                return _sInstance;
            }
        }

        #endregion Singleton

        protected override bool IsPendingAnimationLocally(LevelIdentification identification, FlagAnimationType animationType)
        {
            // Nothing is cached here, so HasAnyAnimationPending() queries SaveManager once per
            // level and animation until it finds one.
            return SaveManager.IsPendingAnimation(identification, animationType);
        }

        protected override void SetIsPendingAnimationLocally(LevelIdentification identification, FlagAnimationType animationType, bool isPending)
        {
            SaveManager.SetIsPendingAnimation(identification, animationType, isPending);
        }

        /// <summary>
        /// Declaration order, so a level first shown blocked plays Blocked before Available.
        /// </summary>
        protected override IEnumerable<FlagAnimationType> EnumerateAnimations()
        {
            // Covers every FlagAnimationType value, so a new member joins all checks and queues at
            // once.
            return (FlagAnimationType[])Enum.GetValues(typeof(FlagAnimationType));
        }

        protected override IEnumerable<LevelIdentification> EnumerateElements()
        {
            // Yields lazily, reading the chapters again on each enumeration.
            foreach (var chapter in ChaptersDatabase.GetAllChapters())
            {
                foreach (var levelIdentification in chapter.GetAllLevels())
                {
                    yield return levelIdentification;
                }
            }
        }

        #endregion Métodos e Funções
    }
}
