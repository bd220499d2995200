using System;
namespace peldador.MedievalToyWars.Attributes
{
	/// <summary>
	/// Alias attribute for the cannons.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class CannonAliasAttribute : Attribute
	{
		#region Initialization
		/// <summary>
		/// Marker attribute with no data; only its presence counts.
		/// </summary>
		public CannonAliasAttribute()
		{
		}
		#endregion
	}
}
