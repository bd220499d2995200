using System;
namespace peldador.MedievalToyWars.Attributes
{
	/// <summary>
	/// Alias attribute for the hats.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class HatAliasAttribute : Attribute
	{
		#region Initialization
		/// <summary>
		/// Marker attribute with no data.
		/// </summary>
		public HatAliasAttribute()
		{
		}
		#endregion
	}
}
