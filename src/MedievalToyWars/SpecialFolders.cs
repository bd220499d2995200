/*
 * Asset folder categories used to group game resources.
 */
namespace peldador.MedievalToyWars
{
	public enum SpecialFolders
	{
		Materials,
		Explosions,
		Ammunitions,
		Tutorials,
		Interface,
		Textures,
		Trajectory
	}
}
