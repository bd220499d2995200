using System;
using System.Collections.Generic;
using System.Linq;

namespace peldador.Utils.UpdateSystem
{
	/// <summary>
	/// Brings an installed application up to the version of its bundle: runs, in version order,
	/// the updates registered for the versions after the installed one up to the bundle's, then
	/// stores the bundle's version as the installed one.
	/// </summary>
	public class UpdateSystemManager<TVersion> where TVersion : IComparable
	{
		private IVersionFetcher<TVersion> mVersionFetcher;
		private List<KeyValuePair<TVersion, IUpdate>> mUpdates = new List<KeyValuePair<TVersion, IUpdate>>();

		public UpdateSystemManager(IVersionFetcher<TVersion> versionFetcher)
		{
			mVersionFetcher = versionFetcher;
		}

		/// <summary>
		/// Registers <paramref name="update"/> to bring an installation up to <paramref name="version"/>.
		/// </summary>
		public void AddUpdate(TVersion version, IUpdate update)
		{
			mUpdates.Add(new KeyValuePair<TVersion, IUpdate>(version, update));
		}

		/// <summary>
		/// Does nothing when the installed version is the bundle's or newer.
		/// </summary>
		public void RunUpdates()
		{
			TVersion actualVersion = mVersionFetcher.GetActualVersion();
			TVersion updatedVersion = mVersionFetcher.GetUpdatedVersion();
			if (updatedVersion.CompareTo(actualVersion) <= 0)
			{
				return;
			}

			List<KeyValuePair<TVersion, IUpdate>> updatesToRun = mUpdates.FindAll(update => update.Key.CompareTo(actualVersion) > 0 && update.Key.CompareTo(updatedVersion) <= 0);
			// A stable sort keeps updates of the same version in the order they were registered.
			updatesToRun = updatesToRun.OrderBy(update => update.Key).ToList();
			foreach (KeyValuePair<TVersion, IUpdate> update in updatesToRun)
			{
				update.Value.Run();
			}

			mVersionFetcher.SetVersion(updatedVersion);
		}
	}
}
