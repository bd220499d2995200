/*
 * Gives a currency's maximum as three per level of the chapter it belongs to, and 0 for Diamonds.
 */
using System.Linq;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Finance;

namespace peldador.MedievalToyWars.Finance
{
    public class CurrencyLimitCalculator : ICurrencyLimitCalculator
    {
        #region Publics

        public float CalculateMaximumValue(string currencyAlias)
        {
            TypeOfCurrencies currency = currencyAlias.GetCurrency();

            if (currency != TypeOfCurrencies.Diamonds)
            {
                var chapter = ChapterCurrencyManager.Instance.ChapterCurrencyTranslator.GetChapterFromCurrency(currencyAlias);

                // A chapter with 20 levels gives a maximum of 60.
                return ChaptersDatabase.GetChapter(chapter).GetAllLevels().Count() * 3;
            }

            return 0;
        }

        #endregion
    }
}
