using System;
using UnityEngine;

namespace peldador.NewToyWars.Finance
{
	/// <summary>
	/// A currency of the game: its alias, whether CurrencyManager caps it, and whether it can be
	/// spent.
	/// </summary>
	[Serializable]
	public class CurrencyDefinition
	{
		[SerializeField]
		private string _alias;

		[SerializeField]
		private bool _hasLimit;

		[SerializeField]
		private bool _cannotDecrement;

		[HideInInspector]
		public string Alias
		{
			get
			{ return _alias; }
		}

		[HideInInspector]
		public bool HasLimit
		{
			get
			{ return _hasLimit; }
		}

		[HideInInspector]
		public bool CannotDecrement
		{
			get
			{ return _cannotDecrement; }
		}
	}
}
