using peldador.NewToyWars;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	/// <summary>
	/// Horn button that switches the sound on and off; the choice is saved and the horn shows the
	/// current state.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(tk2dBaseSprite))]
	public class MuteButton : MonoBehaviour
	{
		private tk2dBaseSprite mSprite;

		private void Awake()
		{
			mSprite = GetComponent<tk2dBaseSprite>();
		}

		private void OnEnable()
		{
			UpdateSprite();
		}

		/// <summary>
		/// Called by the owning view when the button is released.
		/// </summary>
		public void EvaluateMute()
		{
			SoundController.Mute(!SoundController.IsMuted());
			SaveManager.SetIsMuted(SoundController.IsMuted());
			UpdateSprite();
		}

		private void UpdateSprite()
		{
			mSprite.spriteId = SoundController.IsMuted() ? GameConstants.BERRANTE_OFF_INDEX : GameConstants.BERRANTE_ON_INDEX;
		}
	}
}
