/*
 * Grey dwarf statue animations: dying and flying.
 */
namespace peldador.MedievalToyWars
{
	public enum GreyDwarfStatueAnimations
	{
		Dying,
		Flying
	}
}
