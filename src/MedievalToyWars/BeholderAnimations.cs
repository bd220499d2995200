/*
 * Beholder animations: dying and flying.
 */
namespace peldador.MedievalToyWars
{
	public enum BeholderAnimations
	{
		Dying,
		Flying
	}
}
