using System;
using UnityEngine;

namespace peldador.MedievalToyWars.Store.Managers
{
	/// <summary>
	/// The component of scene Boot: starts the game's services in dependency order, then loads Splash.
	/// </summary>
	public class Main : MonoBehaviour
	{
		/// <summary>
		/// Raised when the application really pauses (true) or comes back (false).
		/// </summary>
		public static event Action<bool> OnTrullyPaused;

		private void Awake()
		{
			DontDestroyOnLoad(this);
			Application.targetFrameRate = GameConstants.DEFAULT_FRAME_RATE;
		}

		private void Start()
		{
			Application.LoadLevel(Scenes.Splash.ToString());
		}

		private void OnApplicationPause(bool paused)
		{
			if (OnTrullyPaused != null)
			{
				OnTrullyPaused(paused);
			}
		}
	}
}
