using System;
using System.Collections;
using UnityEngine;

namespace peldador.NewToyWars.Loading
{
	/// <summary>
	/// Changes scenes behind a loading view: shows the view, loads the scene, then raises
	/// OnEndLoadingLevel, runs the caller's action and closes the view.
	/// </summary>
	public static class LoadingManager
	{
		private class Runner : MonoBehaviour
		{
		}

		private static Func<ILoadingView> _sLoadingViewFactory = null;

		private static Runner _sRunner = null;

		/// <summary>
		/// Raised with the scene's name once the scene is loaded.
		/// </summary>
		public static event Action<string> OnEndLoadingLevel;

		/// <summary>
		/// Nothing can be loaded until this runs.
		/// </summary>
		/// <param name="loadingViewFactory">Gives a loading view already shown.</param>
		public static void Initialize(Func<ILoadingView> loadingViewFactory)
		{
			_sLoadingViewFactory = loadingViewFactory;
			GameObject runnerObject = new GameObject(typeof(LoadingManager).Name);
			UnityEngine.Object.DontDestroyOnLoad(runnerObject);
			_sRunner = runnerObject.AddComponent<Runner>();
		}

		public static void LoadAnotherScene(string sceneName, Action onAfterLoading = null)
		{
			ILoadingView loadingView = _sLoadingViewFactory();
			int loadingFrame = Time.frameCount;
			Application.LoadLevel(sceneName);
			_sRunner.StartCoroutine(FinishLoading(sceneName, onAfterLoading, loadingView, loadingFrame));
		}

		private static IEnumerator FinishLoading(string sceneName, Action onAfterLoading, ILoadingView loadingView, int loadingFrame)
		{
			// The scene is loaded at the end of the frame LoadLevel was called in.
			do
			{
				yield return null;
			}
			while (Time.frameCount == loadingFrame);

			if (OnEndLoadingLevel != null)
			{
				OnEndLoadingLevel(sceneName);
			}
			if (onAfterLoading != null)
			{
				onAfterLoading();
			}
			loadingView.Close();
		}
	}
}
