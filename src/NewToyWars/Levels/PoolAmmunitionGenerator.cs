using System;
using System.Reflection;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils;

namespace peldador.NewToyWars.Levels
{
	/// <summary>
	/// Takes each ammunition from the pool of the type in AmmunitionToGenerate. The ammunition
	/// classes describe their pools with PoolElementDescriptor.
	/// </summary>
	public class PoolAmmunitionGenerator : BaseAmmunitionGenerator
	{
		/// <summary>
		/// PoolManager.PopWithoutPoolElement&lt;T&gt;, closed over the type to generate at each call.
		/// </summary>
		private static readonly MethodInfo POP_METHOD = typeof(PoolManager).GetMethod("PopWithoutPoolElement");

		/// <summary>
		/// The concrete ammunition type the next shot takes; the level controller sets it as its
		/// queue advances.
		/// </summary>
		public static Type AmmunitionToGenerate { get; set; }

		protected override Ammunition CustomizedCreateAmmunition()
		{
			return (Ammunition)POP_METHOD.MakeGenericMethod(AmmunitionToGenerate).Invoke(PoolManager.Instance, null);
		}
	}
}
