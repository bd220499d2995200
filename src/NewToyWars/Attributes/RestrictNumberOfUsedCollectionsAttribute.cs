using System;
namespace peldador.NewToyWars.Attributes
{
	/// <summary>
	/// Declares how many sprite collections a view may use. Metadata only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RestrictNumberOfUsedCollectionsAttribute : Attribute
	{
		public RestrictNumberOfUsedCollectionsAttribute()
		{
		}

		public RestrictNumberOfUsedCollectionsAttribute(int collectionLimit)
		{
		}

		public RestrictNumberOfUsedCollectionsAttribute(CollectionsUsedByView collectionsUsed)
		{
		}
	}
}
