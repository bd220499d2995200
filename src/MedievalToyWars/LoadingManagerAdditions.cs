using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// Counts the scenes loaded through the LoadingManager in this session, for the analytics.
	/// </summary>
	public static class LoadingManagerAdditions
	{
		private static readonly HashSet<LevelIdentification> _sLevelsPlayed = new HashSet<LevelIdentification>();

		private static LevelIdentification _sHigherLevelPlayed = null;

		private static string _sCurrentSceneName = null;

		private static int _sCurrentSceneConsecutiveLoadingCount = 0;

		/// <summary>
		/// The highest level loaded; null before any.
		/// </summary>
		public static LevelIdentification HigherLevelPlayed
		{
			get { return _sHigherLevelPlayed; }
		}

		/// <summary>
		/// How many times in a row the current scene was loaded: 1 after its first load, 2 after a
		/// retry.
		/// </summary>
		public static int CurrentSceneConsecutiveLoadingCount
		{
			get { return _sCurrentSceneConsecutiveLoadingCount; }
		}

		/// <summary>
		/// The number of different levels loaded.
		/// </summary>
		public static int NumberOfLevelsPlayed
		{
			get { return _sLevelsPlayed.Count; }
		}

		/// <summary>
		/// Starts counting from zero.
		/// </summary>
		public static void Initialize()
		{
			_sLevelsPlayed.Clear();
			_sHigherLevelPlayed = null;
			_sCurrentSceneName = null;
			_sCurrentSceneConsecutiveLoadingCount = 0;
			LoadingManager.OnEndLoadingLevel -= OnEndLoadingLevel;
			LoadingManager.OnEndLoadingLevel += OnEndLoadingLevel;
		}

		private static void OnEndLoadingLevel(string sceneName)
		{
			if (sceneName == _sCurrentSceneName)
			{
				_sCurrentSceneConsecutiveLoadingCount++;
			}
			else
			{
				_sCurrentSceneName = sceneName;
				_sCurrentSceneConsecutiveLoadingCount = 1;
			}

			LevelIdentification levelIdentification = LevelNameProcessor.TryGetLevelIdentification(sceneName);
			if (levelIdentification != null)
			{
				_sLevelsPlayed.Add(levelIdentification);
				if (_sHigherLevelPlayed == null || levelIdentification.CompareTo(_sHigherLevelPlayed) > 0)
				{
					_sHigherLevelPlayed = levelIdentification;
				}
			}
		}
	}
}
