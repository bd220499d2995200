/*
 * Converts between level identifications and their scene names, and finds the identification of
 * the loaded scene.
 */
using UnityEngine;

namespace peldador.NewToyWars.Levels.Identification
{
	/// <summary>
	/// Scene name of a level and back: level (0, 1, 2) is scene "Level_0_1_2".
	/// </summary>
	public static class LevelNameProcessor
	{
		private const string LEVEL_SCENE_NAME_PREFIX = "Level_";

		public static string GetSceneNameOfLevel(LevelIdentification levelIdentification)
		{
			return LEVEL_SCENE_NAME_PREFIX + levelIdentification.ToUnderscoreString();
		}

		/// <summary>
		/// Null when the scene is not a level.
		/// </summary>
		public static LevelIdentification TryGetLevelIdentification(string sceneName)
		{
			// The prefix check alone would accept any scene named Level_ followed by anything, so
			// the rest is checked as well.
			if (sceneName == null || !sceneName.StartsWith(LEVEL_SCENE_NAME_PREFIX))
			{
				return null;
			}

			string[] parts = sceneName.Substring(LEVEL_SCENE_NAME_PREFIX.Length).Split('_');
			int chapterId, groupId, levelId;
			// Exactly three integer parts are required, so "Level_0_1" and "Level_0_1_x" both
			// yield null.
			if (parts.Length != 3 || !int.TryParse(parts[0], out chapterId) || !int.TryParse(parts[1], out groupId) || !int.TryParse(parts[2], out levelId))
			{
				return null;
			}

			return new LevelIdentification(chapterId, groupId, levelId);
		}

		public static LevelIdentification GetCurrentLevelIdentification()
		{
			// Application.loadedLevelName is the active scene's name, so this returns null outside
			// level scenes.
			return TryGetLevelIdentification(Application.loadedLevelName);
		}

		public static bool IsGameplayLevel(string sceneName)
		{
			return TryGetLevelIdentification(sceneName) != null;
		}
	}
}
