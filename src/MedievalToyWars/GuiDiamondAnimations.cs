/*
 * Animation for the interface diamond, with only shining defined.
 */
namespace peldador.MedievalToyWars
{
	public enum GuiDiamondAnimations
	{
		Shinning
	}
}
