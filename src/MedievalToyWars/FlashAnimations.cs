/*
 * Flash animation variants, with a single flash defined.
 */
namespace peldador.MedievalToyWars
{
	public enum FlashAnimations
	{
		Flash
	}
}
