/*
 * Runs a cannon level. At start it counts allied and enemy characters, then hands out ammunition
 * from the level's queue one shot at a time and decides the win or loss and the star rating.
 * Firing blocks aiming until the fired ammunition is destroyed, and character deaths update the
 * remaining counts and the stars. The endgame check runs in LateUpdate only when the level is not
 * paused and nothing is in flight or falling, so the result waits until a shot has settled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.Utils.Pause;
using peldador.NewToyWars;

namespace peldador.MedievalToyWars.Levels
{
	[RequireComponent(typeof(LevelBoundaries))]
	[RequireComponent(typeof(PausableBehaviour))]
	public class BallisticLevelController : BaseLevelController
	{
		#region Fields and Properties

		public delegate void BallisticLevelControllerAmmunitionSelectHandler(Type ammunitionType);

		public event BallisticLevelControllerAmmunitionSelectHandler AmmunitionSelected;

		public delegate void BallisticLevelControllerCannonShotHandler(int numberOfRemainingShots);
		
		public event BallisticLevelControllerCannonShotHandler CannonShot;
		
		/// <summary>
		/// Holds flying characters that began falling and have not died yet; adding the same
		/// character again changes nothing.
		/// </summary>
		private HashSet<FlyingCharacter> mFallingCharacters = new HashSet<FlyingCharacter>();
		
		/// <summary>
		/// The aim listener
		/// </summary>
		private AimListener mAimListener;
		
		/// <summary>
		/// The last launched ammunition.
		/// </summary>
		private Ammunition mLastLaunchedAmmunition;
		
		/// <summary>
		/// The pausable behaviour.
		/// </summary>
		private PausableBehaviour mPausableBehaviour;
		
		/// <summary>
		/// The number of allies.
		/// </summary>
		private int mNumberOfAllies;
		
		/// <summary>
		/// The number of enemies.
		/// </summary>
		private int mNumberOfEnemies;

		/// <summary>
		/// The number of remaining allies.
		/// </summary>
		private int mNumberOfRemainingAllies;
		
		/// <summary>
		/// The number of remaining enemies.
		/// </summary>
		private int mNumberOfRemainingEnemies;
		
		/// <summary>
		/// The number of remaining shots.
		/// </summary>
		private int mNumberOfRemainingShots;
		
		/// <summary>
		/// Indicates if the game has ended.
		/// </summary>
		private bool mGameIsEnded;

		#endregion
		#region Methods
		
		#region Mono-Behaviour

		protected override void Awake()
		{
			base.Awake();
			var cannon = GetComponentInChildren<Cannon>();
			cannon.OnFire += CannonOnFire;
			mAimListener = GetComponent<AimListener>();
			mPausableBehaviour = GetComponent<PausableBehaviour>();
			CalculateNumberOfCharactersAndListenEvents();
			// One shot per queue entry, so SetActualAmmunition below picks the first entry.
			mNumberOfRemainingShots = LevelData.AmmunitionsQueue.Length;
			SetActualAmmunition();
			mGameIsEnded = false;
			CurrentNumberOfStars = NumberOfStars.Three;
		}
		
		private void LateUpdate() 
		{
			if (!mGameIsEnded && !mPausableBehaviour.IsPaused && mLastLaunchedAmmunition == null && mFallingCharacters.Count == 0)
			{
				CheckEndgame();
			}
		}

		#endregion
		
		private void SetActualAmmunition()
		{
			// The index counts up as shots run out. A queue of 3 with 3 shots remaining gives
			// index 0, and one shot later gives index 1. With 0 remaining the index would pass the
			// end, so CannonOnFire calls this only while shots remain.
			var currentAmmunition = LevelData.AmmunitionsQueue[LevelData.AmmunitionsQueue.Length - mNumberOfRemainingShots].GetType();
			PoolAmmunitionGenerator.AmmunitionToGenerate = currentAmmunition;

			if (AmmunitionSelected != null)
			{
				AmmunitionSelected(currentAmmunition);
			}
		}

		private void CalculateNumberOfCharactersAndListenEvents()
		{
			mNumberOfAllies = mNumberOfEnemies = 0;
			var characters = GetComponentsInChildren<Character>();
			
			foreach (var character in characters)
			{
				// Every character is subscribed, but characters of any other faction are added to
				// neither total.
				character.OnDie += CharacterOnDie;
				
				if (character is FlyingCharacter)
				{
					var flyingCharacter = (FlyingCharacter) character;
					flyingCharacter.BeginFalling += FlyingCharacterBeginFalling;
				}
				
				var faction = character.Faction.GetFaction();
				
				switch (faction)
				{
					case Factions.Ally:
						mNumberOfAllies++;
						break;
					case Factions.Enemy:
						mNumberOfEnemies++;
						break;
				}
			}

			mNumberOfRemainingAllies = mNumberOfAllies;
			mNumberOfRemainingEnemies = mNumberOfEnemies;
		}

		#region Reaction Events

		private void FlyingCharacterBeginFalling(FlyingCharacter flyingCharacter)
		{
			mFallingCharacters.Add(flyingCharacter);
		}

		private void CharacterOnDie(Character character)
		{
			// Unsubscribing first means a character is counted only once, even if it reports its
			// death again.
			character.OnDie -= CharacterOnDie;

			if (!mGameIsEnded)
			{
				var killedVillager = character is Villager;

				// A dying flying character leaves the falling set. A villager that is not a flying
				// character ends the level as lost right away.
				if (character is FlyingCharacter)
				{
					var flyingCharacter = (FlyingCharacter) character;
					mFallingCharacters.Remove(flyingCharacter);
				}
				else if (killedVillager)
				{
					InvokeEndgame(false);
				}

				var faction = character.Faction.GetFaction();
				
				switch (faction)
				{
					case Factions.Ally:
						mNumberOfRemainingAllies--;
						break;
					case Factions.Enemy:
						mNumberOfRemainingEnemies--;
						break;
				}

				CalculateNumberOfStars(killedVillager);
			}
		}

		private void CheckEndgame()
		{
			var endgame = false;
			var won = false;

			// The level is lost when allies existed and all died, or when enemies remain with no
			// shots left. For example, with 2 enemies and 1 shot, 1 enemy left after the shot
			// settles is a loss. A level with no allies can only be lost by running out of shots.
			if ((mNumberOfAllies > 0 && mNumberOfRemainingAllies == 0) || (mNumberOfRemainingEnemies > 0 && mNumberOfRemainingShots == 0))
			{
				endgame = true;
				won = false;
			}
			else if (mNumberOfRemainingEnemies == 0)
			{
				endgame = true;
				won = true;
			}

			if (endgame)
			{
				InvokeEndgame(won);
			}
		}

		private void InvokeEndgame(bool won)
		{
			mGameIsEnded = true;
			mAimListener.CanShoot = false;

			// Ending with every shot used costs one star but never goes below one: Three becomes
			// Two, and One stays One.
			if (mNumberOfRemainingShots == 0)
			{
				if ((int)CurrentNumberOfStars > 1)
				{
					var numberOfStars = (int)CurrentNumberOfStars;
					CurrentNumberOfStars = (NumberOfStars)(numberOfStars - 1);
				}
			}

			// Stars are passed only on a win; a loss passes null.
			Endgame(won, won ? CurrentNumberOfStars : (NumberOfStars?)null);
		}

		private void CalculateNumberOfStars(bool killedVillager)
		{
			if (killedVillager)
			{
				CurrentNumberOfStars = NumberOfStars.Zero;
			}
			else if (mNumberOfRemainingAllies == mNumberOfAllies)
			{
				CurrentNumberOfStars = NumberOfStars.Three;
			}
			else
			{
				// This is the float ratio of surviving allies. With 4 allies, 3 left is 0.75 and
				// gives Two stars; 2 left is exactly 0.5 and gives One; 0 left gives Zero. A level
				// with no allies never gets here, because 0 remaining equals 0 total.
				var percent = mNumberOfRemainingAllies / (mNumberOfAllies * 1f);

				if (percent > 0.5f)
				{
					CurrentNumberOfStars = NumberOfStars.Two;
				}
				else if (percent > 0)
				{
					CurrentNumberOfStars = NumberOfStars.One;
				}
				else
				{
					CurrentNumberOfStars = NumberOfStars.Zero;
				}
			}
		}

		private void CannonOnFire(Cannon cannon, Vector2 velocity, Ammunition ammunition)
		{
			mLastLaunchedAmmunition = ammunition;
			mLastLaunchedAmmunition.OnDestroyed += AmmunitionOnDestroyed;
			// Aiming stays off until this ammunition is destroyed, so only one shot is in flight
			// at a time.
			mAimListener.CanShoot = false;
			mNumberOfRemainingShots--;

			if (mNumberOfRemainingShots > 0)
			{
				SetActualAmmunition();
			}

			if (CannonShot != null)
			{
				CannonShot(mNumberOfRemainingShots);
			}
		}

		private void AmmunitionOnDestroyed(Ammunition ammunition)
		{
			mLastLaunchedAmmunition.OnDestroyed -= AmmunitionOnDestroyed;
			mLastLaunchedAmmunition = null;

			// Aiming comes back only while shots remain and the level is still running.
			if (mNumberOfRemainingShots > 0 && !mGameIsEnded)
			{
				mAimListener.CanShoot = true;
			}
		}

		#endregion
		#endregion
	}
}
