using System;
namespace peldador.Utils
{
	/// <summary>
	/// Declares the pool of a poolable element: the Resources path of its prefab and how many
	/// copies the pool holds from the start.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PoolElementDescriptorAttribute : Attribute
	{
		public string ResourcePath { get; private set; }

		public int InitialPoolCapacity { get; private set; }

		public PoolElementDescriptorAttribute(string resourcePath, int initialPoolCapacity = 1, Type unused = null)
		{
			ResourcePath = resourcePath;
			InitialPoolCapacity = initialPoolCapacity;
		}
	}
}
