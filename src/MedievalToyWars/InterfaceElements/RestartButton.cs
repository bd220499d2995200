using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// A restart button that shows its advice mark while the loaded level is outdated, for example
	/// after a new skin was equipped, so the player restarts to see the change.
	/// </summary>
	[DisallowMultipleComponent]
	public class RestartButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject _restartAdvice;

		private void OnEnable()
		{
			EvaluateRestartAdvisor();
		}

		public void EvaluateRestartAdvisor()
		{
			_restartAdvice.SetActive(RestartAdvisor.NeedsToRestart);
		}
	}
}
