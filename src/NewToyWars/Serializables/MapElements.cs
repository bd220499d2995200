/*
 * Maps map element identifications to their settings and answers lookups in both directions: from
 * an element to its level constraint, and from a constraint to every element tied to it. The
 * indexer and GetAssociatedConstraint throw KeyNotFoundException for an unknown identification, so
 * check Contains first.
 */
using UnityEngine;
using FullInspector;
using System.Collections.Generic;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Levels.Identification;
using System.Collections;

namespace peldador.NewToyWars.Serializables
{
	public class MapElements : BaseScriptableObject
	{
		[SerializeField]
		private Dictionary<MapElementIdentification, MapElement> _mapElements = new Dictionary<MapElementIdentification, MapElement> ();

		public MapElement this[MapElementIdentification identification]
		{
			get
			{ return _mapElements [identification]; }
		}

		public bool Contains (MapElementIdentification identification)
		{
			return _mapElements.ContainsKey (identification);
		}

		public IEnumerable<MapElementIdentification> GetAllIdentifications ()
		{
			return _mapElements.Keys;
		}

		public LevelIdentification GetAssociatedConstraint (MapElementIdentification mapElementIdentification)
		{
			MapElement mapElement = this [mapElementIdentification];

			if (mapElement.AssociatedConstraint != null)
				return mapElement.AssociatedConstraint;

			return null;
		}

		public IEnumerable<MapElementIdentification> GetMapElementsAssociatedWithConstraint (LevelIdentification constraint)
		{
			foreach (MapElementIdentification identification in GetAllIdentifications())
			{
				MapElement mapElement = _mapElements [identification];

				// Uses ==, which compares references unless LevelIdentification overloads it. A
				// constraint built anew, as Chapter builds them, then matches only through such an
				// overload.
				if (mapElement.AssociatedConstraint == constraint)
					yield return identification;
			}
		}
	}
}
