/*
 * Base for level characters, holding a faction index set in the inspector and a state that Awake
 * sets to Alive and Die switches to Dead.
 */
using peldador.NewToyWars.Attributes;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
	public abstract class Character : MonoBehaviour
	{
		public delegate void CharacterHandler(Character character);

		private CharacterState _mCurrentCharacterState;

		[FactionList]
		[SerializeField]
		private int _faction;

		public event Character.CharacterHandler OnDie;

		public int Faction
		{
			get
			{
				return this._faction;
			}
		}

		public CharacterState CurrentCharacterState
		{
			get
			{
				return this._mCurrentCharacterState;
			}
		}

		protected virtual void Awake()
		{
			this._mCurrentCharacterState = CharacterState.Alive;
		}

		/// <summary>
		/// OnDie is invoked only when a listener is subscribed.
		/// </summary>
		public void Die()
		{
			// Nothing guards a second call, so each call raises OnDie again.
			this._mCurrentCharacterState = CharacterState.Dead;
			if (this.OnDie != null)
			{
				this.OnDie(this);
			}
		}
	}
}
