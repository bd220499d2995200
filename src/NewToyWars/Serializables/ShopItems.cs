/*
 * Serialized dictionary of shop packages keyed by alias. GetPackage throws KeyNotFoundException
 * for an unknown alias, so callers can take valid aliases from GetPackages.
 */
using System.Collections.Generic;
using FullInspector;
using peldador.NewToyWars.Finance.Shopping;
using UnityEngine;
using peldador.NewToyWars.Attributes;

namespace peldador.NewToyWars.Serializables
{
	public class ShopItems : BaseScriptableObject
	{
		[SerializeField]
		private Dictionary<string, ShopPackage> _packages;

		public ShopPackage GetPackage (string alias)
		{
			return _packages [alias];
		}

		public IEnumerable<string> GetPackages ()
		{
			return _packages.Keys ;
		}
	}
}
