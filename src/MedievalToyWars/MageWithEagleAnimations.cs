/*
 * Mage with eagle animations: dying, flying and turning.
 */
namespace peldador.MedievalToyWars
{
	public enum MageWithEagleAnimations
	{
		Dying,
		Flying,
		Turning
	}
}
