/*
 * Asset listing the chapters and the map elements to unlock, each kept as a serialized array of
 * identifications behind a getter. This type only stores them and unlocks nothing itself.
 */
using FullInspector;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Attributes;
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
	public class LevelsToStart : BaseScriptableObject
	{
		[SerializeField]
		private ChapterIdentification[] _identificationsToUnlock;

		[SerializeField]
		private MapElementIdentification[] _mapElementsToUnlock;

		[HideInInspector]
		public ChapterIdentification[] IdentificationsToUnlock
		{
			get
			{ return _identificationsToUnlock; }
		}

		[HideInInspector]
		public MapElementIdentification[] MapElementsToUnlock
		{
			get
			{ return _mapElementsToUnlock; }
		}
	}
}
