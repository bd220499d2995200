/*
 * Where an offer to sell a chapter came from.
 */
namespace peldador.MedievalToyWars
{
	public enum SellChapterIntent
	{
		FromStore,
		FromOtherCampaignOffer,
		FromFreeLevelsEndOffer,
		FromGateTouch
	}
}
