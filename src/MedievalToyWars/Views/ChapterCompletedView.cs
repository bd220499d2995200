/*
 * Shows a celebration layer for a finished chapter: once the show effect ends it plays a particle
 * system and shows the outer aura. The close button or the escape key removes the layer, and
 * OnClose is raised only when the removal effect finishes.
 */
namespace peldador.MedievalToyWars.Views {
	using UnityEngine;
	
	using peldador.MedievalToyWars.InterfaceElements;
	using peldador.NewToyWars.Attributes;
	using peldador.Utils.LayerSystem;
	using peldador.tk2d;
	using peldador.Utils.Text;
	
	
	[RestrictNumberOfUsedCollections(3)]
	public class ChapterCompletedView : IInputReceivable {
		[SerializeField]
		private OuterAura _outerAura;
		[SerializeField]
		private GameObject _closeButton;
		
		[SerializeField]
		private ParticleSystem _particleSystem;
		
		public delegate void ChapterCompletedViewHandler(ChapterCompletedView chapterCompletedView);
		
		public event ChapterCompletedViewHandler OnClose;
		
		private void Awake() {
			RegisterButtonAction(
				_closeButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					Close();
				}
			);
		}
		
		public override void OnStart() {
		}
		
		private void Close() {
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}
		
		public override void OnLayerEffectFinished(bool removing) {
			if (removing) {
				if (OnClose != null) {
					OnClose(this);
				}
			} else {
				_particleSystem.Play();
				_outerAura.Show();
			}
		}
		
		/// <summary>
		/// Returns true after requesting the close, like the other views' escape handlers.
		/// </summary>
		public override bool OnEscapeKeyDown() {
			Close();
			return true;
		}
	}
}
