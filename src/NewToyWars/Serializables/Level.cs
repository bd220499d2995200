/*
 * Stores the setup of one level as an asset: the queue of ammunition, the actions to run when the
 * level starts, and the actions to run when it is completed. All three arrays are serialized
 * fields exposed only through getters, so other code reads them but cannot reassign them.
 */
using UnityEngine;
using FullInspector;
using peldador.NewToyWars.Serializables.Actions;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Levels.Elements;

namespace peldador.NewToyWars.Serializables
{
	public class Level : BaseScriptableObject
	{
		[SerializeField]
		private Ammunition[] _ammunitionsQueue;

		[SerializeField]
		private ILevelStartedAction[] _onLevelStartedActions;

		[SerializeField]
		private ILevelCompletedAction[] _onLevelCompletedActions;

		//Atributos para uso interno

		[HideInInspector]
		public ILevelStartedAction[] OnLevelStartedActions
		{
			get
			{ return _onLevelStartedActions; }
		}

		[HideInInspector]
		public ILevelCompletedAction[] OnLevelCompletedActions
		{
			get
			{ return _onLevelCompletedActions; }
		}

		[HideInInspector]
		public Ammunition[] AmmunitionsQueue
		{
			get
			{ return _ammunitionsQueue; }
		}
	}
}
