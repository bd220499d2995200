/*
 * Kinds of animated bird, either a plain bird or a crow.
 */
namespace peldador.MedievalToyWars
{
	public enum AnimatedBirdType
	{
		Bird,
		Crow
	}
}
