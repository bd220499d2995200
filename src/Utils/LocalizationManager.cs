using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// The game's texts in one language, read from Resources/Localization/&lt;language&gt;: an object
	/// of sessions, each an object of keys and their texts.
	/// </summary>
	public static class LocalizationManager
	{
		private const string LOCALIZATION_FOLDER = "Localization/";
		private const string DEFAULT_LANGUAGE = "English";

		private static Dictionary<string, Dictionary<string, string>> _sTexts = null;

		/// <summary>
		/// Loads the texts of the language; the first GetText loads them if this has not run.
		/// </summary>
		public static void Initialize()
		{
			TextAsset languageFile = Resources.Load<TextAsset>(LOCALIZATION_FOLDER + DEFAULT_LANGUAGE);
			_sTexts = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(languageFile.text);
		}

		/// <summary>
		/// The text of the key in the session; a missing one is logged and stands as the key itself.
		/// </summary>
		public static string GetText(string session, string key)
		{
			if (ContainsKey(session, key))
			{
				return _sTexts[session][key];
			}
			Debug.LogWarning("No localized text for " + session + "/" + key);
			return key;
		}

		public static bool ContainsKey(string session, string key)
		{
			if (_sTexts == null)
			{
				Initialize();
			}
			Dictionary<string, string> sessionTexts;
			return _sTexts.TryGetValue(session, out sessionTexts) && sessionTexts.ContainsKey(key);
		}
	}
}
