/*
 * Lazily creates one shared update system manager on first access. It is built with a
 * VersionFetcher, whose constructor stores the bundle's version in the save when none is saved
 * yet.
 */
using UnityEngine;
using peldador.Utils.UpdateSystem;

namespace peldador.NewToyWars.UpdateSystem
{
	public static class UpdateSystemManagerWrapper
	{
		private static UpdateSystemManager<float> _sUpdateSystemManager;

		public static UpdateSystemManager<float> UpdateSystem
		{
			get
			{ 
				if (_sUpdateSystemManager == null)
				{
					var versionFetcher = new VersionFetcher ();

					_sUpdateSystemManager = new UpdateSystemManager<float> (versionFetcher);
				}

				return _sUpdateSystemManager;
			}
		}
	}
}
