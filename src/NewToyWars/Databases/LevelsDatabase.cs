/*
 * Loads a level asset on every request, with no caching; Resources.Load returns null when no asset
 * has that name.
 */
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using UnityEngine;

namespace peldador.NewToyWars.Databases
{
	/// <summary>
	/// The level assets, at Levels/&lt;chapter&gt;_&lt;group&gt;_&lt;level&gt;.
	/// </summary>
	public static class LevelsDatabase
	{
		public static Level GetLevel(LevelIdentification levelIdentification)
		{
			return Resources.Load<Level>(string.Format("{0}/{1}", Folders.Levels, levelIdentification.ToUnderscoreString()));
		}
	}
}
