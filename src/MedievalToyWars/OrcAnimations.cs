/*
 * Orc animations: idle and dying.
 */
namespace peldador.MedievalToyWars
{
	public enum OrcAnimations
	{
		OrcIdle,
		OrcDying
	}
}
