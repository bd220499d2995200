/*
 * Credits layer that fills two text meshes with translator credits in Awake and registers its
 * close button; escape closes it the same way. Each entry reads localized language name, colon,
 * space, translator, and each line joins two entries with a spaced dash. Line one covers French
 * and Spanish, and line two covers German and Italian.
 */
using UnityEngine;

using peldador.NewToyWars.Attributes;
using peldador.Utils.LayerSystem;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Text;

namespace peldador.MedievalToyWars.Views {
	public class CreditsView : IInputReceivable {
		private const string LANGUAGE_AND_AUTHOR_FORMAT = "{0}: {1}";
		private const string LANGUAGE_SEPARATOR = " - ";
		
		/// <summary>
		/// Translator names are shown as written and are not looked up through LocalizationManager;
		/// only the language names are localized.
		/// </summary>
		private const string FRENCH_TRANSLATOR = "Anne Fontaine";
		private const string SPANISH_TRANSLATOR = "Pablo Rivera";
		private const string GERMAN_TRANSLATOR = "Jonas Becker";
		private const string ITALIAN_TRANSLATOR = "Luca Ferri";
		
		[SerializeField]
		private GameObject _closeButton;
		
		[SerializeField]
		private tk2dTextMesh _languageLine1;
		[SerializeField]
		private tk2dTextMesh _languageLine2;
		
		private void Awake() {
			RegisterButtonAction(
				_closeButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					Close();
				}
			);
			
			// The text is built once in Awake, so it uses the language active at that moment; e.g.
			// with the format {0}: {1}, a localized name L and a translator T give "L: T".
			string languageAndAuthor1 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "FRENCH_LANGUAGE"), FRENCH_TRANSLATOR);
			string languageAndAuthor2 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "SPANISH_LANGUAGE"), SPANISH_TRANSLATOR);
			string languageAndAuthor3 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "GERMAN_LANGUAGE"), GERMAN_TRANSLATOR);
			string languageAndAuthor4 = string.Format(LANGUAGE_AND_AUTHOR_FORMAT, LocalizationManager.GetText("INTERFACE", "ITALIAN_LANGUAGE"), ITALIAN_TRANSLATOR);
			
			string languagesFormattedLine1 = languageAndAuthor1 + LANGUAGE_SEPARATOR + languageAndAuthor2;
			string languagesFormattedLine2 = languageAndAuthor3 + LANGUAGE_SEPARATOR + languageAndAuthor4;
			
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_languageLine1), languagesFormattedLine1, true);
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_languageLine2), languagesFormattedLine2, true);
		}
		
		public override void OnStart() {
		}
		
		public override bool OnEscapeKeyDown() {
			Close();
			return true;
		}
		
		private void Close() {
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}
	}
}
