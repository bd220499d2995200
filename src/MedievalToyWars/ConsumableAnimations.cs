/*
 * Consumable animation states: shown normally or while in use.
 */
namespace peldador.MedievalToyWars
{
	public enum ConsumableAnimations
	{
		Normal,
		Using
	}
}
