using System;

namespace peldador.Utils.UpdateSystem
{
	/// <summary>
	/// Represents a contract for a the basic requirements of a generic application
	/// to be updated using this framework.
	/// </summary>
    public interface IVersionFetcher<TVersion> where TVersion : IComparable
    {
		/// <summary>
		/// Gets the actual version of a certain application.
		/// </summary>
		/// <returns>The actual version.</returns>
		TVersion GetActualVersion();

		/// <summary>
		/// Gets the updated version of a certain application.
		/// </summary>
		/// <returns>The updated version.</returns>
		TVersion GetUpdatedVersion();

		/// <summary>
		/// Sets the current application version.
		/// </summary>
		/// <param name="version">Version to be set on actual installed version.</param>
        void SetVersion(TVersion version);
    }
}
