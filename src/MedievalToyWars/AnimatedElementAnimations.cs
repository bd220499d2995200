/*
 * Ambient element animations for the bird, crow and fish.
 */
namespace peldador.MedievalToyWars
{
	public enum AnimatedElementAnimations
	{
		BirdAnimation,
		CrowAnimation,
		FishAnimation
	}
}
