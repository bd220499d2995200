/*
 * Display modes of a skin card, from for sale to equipped.
 */
namespace peldador.MedievalToyWars
{
	public enum SkinCardMode
	{
		Selling,
		Unlocked,
		Equipped,
		UnlockedShowingCoins
	}
}
