/*
 * Golem animations, with only the idle animation defined.
 */
namespace peldador.MedievalToyWars
{
	public enum GolemAnimations
	{
		GolemIdle
	}
}
