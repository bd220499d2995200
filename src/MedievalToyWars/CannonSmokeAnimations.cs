/*
 * Cannon smoke animation variants, with only the normal smoke defined.
 */
namespace peldador.MedievalToyWars
{
	public enum CannonSmokeAnimations
	{
		SmokeNormal
	}
}
