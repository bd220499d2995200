/*
 * Arcane effect variants, with only the normal effect defined.
 */
namespace peldador.MedievalToyWars
{
	public enum ArcaneEffects
	{
		ArcaneNormal
	}
}
