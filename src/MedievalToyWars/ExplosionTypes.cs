/*
 * Explosion strengths, declared from heavy down to weak.
 */
namespace peldador.MedievalToyWars
{
	public enum ExplosionTypes
	{
		HeavyExplosion,
		MediumExplosion,
		WeakExplosion
		
	}
}
