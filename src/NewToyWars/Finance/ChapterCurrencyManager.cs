/*
 * Gives global access to a chapter-to-currency translator: Initialize builds the single instance,
 * and callers read the translator through Instance.
 */
namespace peldador.NewToyWars.Finance
{
    /// <summary>
    /// Singleton that exists only after Initialize; holds the translator between chapters and
    /// their currencies.
    /// </summary>
    public class ChapterCurrencyManager
    {
        private static ChapterCurrencyManager _sInstance;

        private IChapterCurrencyTranslator mChapterCurrencyTranslator;

        /// <summary>
        /// Private, so Initialize is the only way to create an instance.
        /// </summary>
        private ChapterCurrencyManager(IChapterCurrencyTranslator chapterCurrencyTranslator)
        {
            mChapterCurrencyTranslator = chapterCurrencyTranslator;
        }

        public static ChapterCurrencyManager Instance
        {
            get { return _sInstance; }
        }

        public IChapterCurrencyTranslator ChapterCurrencyTranslator
        {
            get { return mChapterCurrencyTranslator; }
        }

        /// <summary>
        /// Unlike the databases, each call replaces the instance, so code holding an older Instance
        /// keeps the old translator; a null translator is stored as given.
        /// </summary>
        public static void Initialize(IChapterCurrencyTranslator chapterCurrencyTranslator)
        {
            _sInstance = new ChapterCurrencyManager(chapterCurrencyTranslator);
        }
    }
}
