/*
 * Maps chapters to chapter currencies by offsetting the chapter id by one against
 * TypeOfCurrencies, and maps them back.
 */
using peldador.NewToyWars.Finance;
using peldador.NewToyWars.Levels.Identification;

namespace peldador.MedievalToyWars.Finance
{
    public class ChapterCurrencyTranslator : IChapterCurrencyTranslator
    {
        #region Publics

        public string GetCurrencyFromChapter(ChapterIdentification chapterIdentification)
        {
            // Chapter 0 becomes enum value 1 and its name is returned; GetChapterFromCurrency
            // subtracts the same 1, so the two stay inverse.
            TypeOfCurrencies currency = (TypeOfCurrencies)(chapterIdentification.ChapterId + 1);

            return currency.ToString();
        }

        public ChapterIdentification GetChapterFromCurrency(string currencyAlias)
        {
            TypeOfCurrencies currency = currencyAlias.GetCurrency();

            int chapterId = (int) currency;

            return new ChapterIdentification(chapterId - 1);
        }

        #endregion
    }
}
