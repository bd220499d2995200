/*
 * Padlock animations: idle and opening.
 */
namespace peldador.MedievalToyWars
{
	public enum PadlockAnimations
	{
		Idle,
		Opening
	}
}
