/*
 * Supplies the update system with the saved version and the version from the bundle identifier
 * database. Constructing it seeds the save with the bundle version when no version has been saved,
 * so on a first run the saved version starts at the bundle's.
 */
using System;
using UnityEngine;
using peldador.NewToyWars.Databases;
using peldador.Utils.UpdateSystem;

namespace peldador.NewToyWars.UpdateSystem
{
	public class VersionFetcher : IVersionFetcher<float>
	{
		public VersionFetcher ()
		{
			bool hasVersionSetted = SaveManager.HasVersionSetted ();

			if (!hasVersionSetted)
			{
				float version = GetUpdatedVersion ();

				SetVersion (version);
			}
		}

		public float GetActualVersion ()
		{
			return SaveManager.GetVersion ();
		}

		public float GetUpdatedVersion ()
		{
			return BundleIdentifierDatabase.Instance.Entries.Version;
		}

		public void SetVersion (float version)
		{
			SaveManager.SetVersion (version);
		}
	}
}
