/*
 * What the mine balloon shows: a diamond count or a timer.
 */
namespace peldador.MedievalToyWars
{
	public enum MineBalloonMode
	{
		Diamonds,
		Timer
	}
}
