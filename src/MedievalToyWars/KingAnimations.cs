/*
 * King animation states: idle and talking.
 */
namespace peldador.MedievalToyWars
{
	public enum KingAnimations
	{
		Idle,		
		Talking
}
}
