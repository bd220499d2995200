/*
 * Gate animations, with only padlock opening defined.
 */
namespace peldador.MedievalToyWars
{
	public enum GateAnimations
	{
		OpeningPadlock
	}
}
