/*
 * Crow animations: dying, flying and turning.
 */
namespace peldador.MedievalToyWars
{
	public enum CrowAnimations
	{
		Dying,
		Flying,
		Turning
	}
}
