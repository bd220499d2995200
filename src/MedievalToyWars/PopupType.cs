/*
 * Popup layouts: waiting, simple message, or two or three buttons.
 */
namespace peldador.MedievalToyWars
{
	public enum PopupType
	{
		Waiting,
		SimpleMessage,
		TwoButtons,
		ThreeButtons	
	}
}
