/*
 * Flag sound kinds, one played on rise and one on shine.
 */
namespace peldador.MedievalToyWars
{
	public enum FlagSoundTypes
	{
		Rise,
		Shine
	}
}
