/*
 * Places an interstitial can be requested from: test, game over or map.
 */
namespace peldador.MedievalToyWars
{
	public enum InterstitialScenario
	{
		Test,
		GameOver,
		Map
	}
}
