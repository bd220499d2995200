/*
 * Loads view prefabs from Resources by ViewsNames value and instantiates them, either at once or
 * over several frames in a coroutine. Initialize creates the persistent singleton that runs the
 * coroutine, and Instance stays null until it is called.
 */
using System;
using System.Collections;
using peldador.MedievalToyWars.Views;
using peldador.Utils.LayerSystem;
using peldador.NewToyWars;
using UnityEngine;

namespace peldador.MedievalToyWars
{
	public class ViewLoader : MonoBehaviour
	{
		private static ViewLoader _sInstance = null;

		public static ViewLoader Instance
		{
			get { return _sInstance; }
		}

		public static void Initialize()
		{
			GameObject viewLoaderObject = new GameObject(typeof(ViewLoader).Name);
			UnityEngine.Object.DontDestroyOnLoad(viewLoaderObject);
			_sInstance = viewLoaderObject.AddComponent<ViewLoader>();
		}

		public GameObject LoadView(ViewsNames viewName)
		{
			GameObject viewPrefab = Resources.Load<GameObject>(GetPrefabName(viewName));
			return (GameObject)UnityEngine.Object.Instantiate(viewPrefab);
		}

		public void LoadViewAsync(ViewsNames viewName, Action<GameObject> onLoad)
		{
			StartCoroutine(CreateLoadViewAsyncEnumerator(viewName, onLoad));
		}

		private IEnumerator CreateLoadViewAsyncEnumerator(ViewsNames viewName, Action<GameObject> onLoad)
		{
			// Yields one frame at a time until loading finishes, then instantiates the asset and
			// hands the clone to onLoad. The final yield only ends the coroutine.
			ResourceRequest request = Resources.LoadAsync(GetPrefabName(viewName));
			while (!request.isDone)
			{
				yield return null;
			}
			GameObject clonnedView = (GameObject)UnityEngine.Object.Instantiate(request.asset);
			onLoad(clonnedView);
			yield return request;
		}

		private string GetPrefabName(ViewsNames viewName)
		{
			return Folders.Prefabs + "/" + Folders.Views + "/" + viewName;
		}
	}
}
