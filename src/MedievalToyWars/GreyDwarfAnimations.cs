/*
 * Grey dwarf animations: idle and dying.
 */
namespace peldador.MedievalToyWars
{
	public enum GreyDwarfAnimations
	{
		GreyDwarfIdle,
		GreyDwarfDying
	}
}
