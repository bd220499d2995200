/*
 * Maps a chapter identification to a currency alias string, and a currency alias back to a chapter
 * identification.
 */
using peldador.NewToyWars.Levels.Identification;

namespace peldador.NewToyWars.Finance
{
	public interface IChapterCurrencyTranslator
	{
		string GetCurrencyFromChapter (ChapterIdentification chapterIdentification);
		ChapterIdentification GetChapterFromCurrency (string currencyAlias);
	}
}
