/*
 * Positions for the king chat OK button: bottom center or bottom right.
 */
namespace peldador.MedievalToyWars
{
	public enum KingChatOkPositions
	{
		BottomCenter, 
		BottomRight
	}
}
