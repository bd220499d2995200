/*
 * Map that focuses on a global position, either directly or over a given time with an optional
 * arrival callback, and returns element or level shortcuts by identification through two indexers.
 */
using UnityEngine;
using System;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
	

namespace peldador.NewToyWars.Map
{
	public interface IMap
	{
		void Focus(Vector3 globalPosition);
		void FocusWithVelocity(Vector3 globalPosition, float timeToArrive, Action onArriveAction = null);

		MapElementShortcut this[MapElementIdentification mapElementIdentification]
		{
			get;
		}

		LevelShortcut this[LevelIdentification levelIdentification]
		{
			get;
		}
	}
}
