/*
 * Game chapters, the default chapter and the desert chapter.
 */
namespace peldador.MedievalToyWars
{
	public enum Chapters
	{
		Default,
		Desert
	}
}
