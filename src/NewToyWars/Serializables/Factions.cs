using UnityEngine;
using peldador.Utils;

namespace peldador.NewToyWars.Serializables
{
	/// <summary>
	/// Asset listing faction names; a faction's position in the array is its index.
	/// </summary>
	public class Factions : ScriptableObject
	{
		[SerializeField]
		private string[] _factionsNames;

		public string[] FactionsNames
		{
			get
			{ return _factionsNames; }
		}

		/// <summary>
		/// Uses the IndexOf helper from peldador.Utils on the name array.
		/// </summary>
		public int GetIndex (string factionName)
		{
			return FactionsNames.IndexOf(factionName);
		}

		public string GetFactionName (int index)
		{
			// An index outside the array throws.
			return FactionsNames [index];
		}
	}
}
