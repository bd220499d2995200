/*
 * Serialized settings of one chapter group: how many levels it holds, and an optional index of its
 * first blocked level. Chapter turns that index into constraint identifications.
 */
using UnityEngine;
using FullInspector;
using peldador.NewToyWars.Attributes;
using System;

namespace peldador.NewToyWars.Serializables
{
	[Serializable]
	public class Group
	{
		[SerializeField]
		private int _quantityOfLevels;

		[InspectorHeader("Coloque abaixo o índice da primeira fase que será bloqueada")]
		[InspectorMargin(10)]
		[SerializeField]
		private int? _levelIndexConstraint;

		//Atributos para uso interno
		[HideInInspector]
		public int QuantityOfLevels
		{
			get
			{ return _quantityOfLevels; }
		}

		[HideInInspector]
		public int? LevelIndexConstraint
		{
			get
			{ return _levelIndexConstraint; }
		}
	}
}
