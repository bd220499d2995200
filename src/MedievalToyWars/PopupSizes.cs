/*
 * Popup size presets with underlying integers Tiny 250 and Medium 350.
 */
namespace peldador.MedievalToyWars
{
	public enum PopupSizes
	{
		Tiny = 250,
		Medium = 350
	}

}
