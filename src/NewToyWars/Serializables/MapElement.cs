/*
 * Serialized settings of one map element: whether it is visible by default, and an optional level
 * identification, marked as a level constraint, that MapElements looks up and matches.
 */
using System;
using UnityEngine;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Attributes;

namespace peldador.NewToyWars.Serializables
{
	[Serializable]
	public class MapElement
	{
		[SerializeField]
		private bool _defaultVisibilityState;

		[LevelConstraint]
		[SerializeField]
		private LevelIdentification _associatedConstraint;

		[HideInInspector]
		public bool DefaultVisibilityState
		{
			get
			{ return _defaultVisibilityState; }
		}

		[HideInInspector]
		public LevelIdentification AssociatedConstraint
		{
			get
			{ return _associatedConstraint; }
		}
	}
}
