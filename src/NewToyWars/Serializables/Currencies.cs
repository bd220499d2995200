/*
 * Holds the serialized list of currency definitions as an asset and exposes it through a getter
 * only.
 */
using UnityEngine;
using peldador.NewToyWars.Finance;
using FullInspector;
using peldador.NewToyWars.Attributes;

namespace peldador.NewToyWars.Serializables
{
	public class Currencies : BaseScriptableObject
	{
		[SerializeField]
		private CurrencyDefinition[] _availableCurrencies;

		[HideInInspector]
		public CurrencyDefinition[] AvailableCurrencies
		{
			get
			{ return _availableCurrencies; }
		}
	}
}
