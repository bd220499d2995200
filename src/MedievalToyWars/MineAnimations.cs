/*
 * Mine animation states, from undiscovered through showing, idle and shining.
 */
namespace peldador.MedievalToyWars
{
	public enum MineAnimations
	{
		DiamondAvailable,
		Idle,
		Shinning,
		Showing,
		Undiscovered
	}
}
