/*
 * Game scenes in order of declaration: boot, splash and map.
 */
namespace peldador.MedievalToyWars
{
	public enum Scenes
	{
		Boot,
		Splash,
		Map
	}
}
