using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.MedievalToyWars.Levels.Elements.Ammunitions;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.Utils;
using UnityEngine;
using MusicsAsset = peldador.NewToyWars.Serializables.Musics;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// The game's sound facade. Music plays from the Musics asset, an intro clip and then its loop,
	/// crossfading when the music changes; sound effects are loaded by name from the sounds folder.
	/// The music is lowered while any lower-volume lock is held. The mute set here is not saved; the
	/// mute button saves the player's choice.
	/// </summary>
	public static class SoundController
	{
		#region Constants

		/// <summary>
		/// Resources folder of the sound effect clips, each named after its SFXs constant.
		/// </summary>
		private const string SOUNDS_FOLDER = "Sounds";

		/// <summary>
		/// Death sound per kind of character.
		/// </summary>
		private static readonly Dictionary<Type, string> DEATH_SOUNDS = new Dictionary<Type, string>
		{
			{ typeof(Beholder), SFXs.SFX_BEHOLDER_DEATH },
			{ typeof(AlliedBalloon), SFXs.SFX_BALOON_DEATH },
			{ typeof(Crow), SFXs.SFX_CROW_DEATH },
			{ typeof(Gnome), SFXs.SFX_GOBLIN_DEATH },
			{ typeof(Golem), SFXs.SFX_GOLEM_DEATH }
		};

		/// <summary>
		/// Aiming pulls the cannon back with the recoil of the ammunition in it.
		/// </summary>
		private static readonly Dictionary<Type, string> AIMING_SOUNDS = new Dictionary<Type, string>
		{
			{ typeof(RockAmmunition), SFXs.SFX_BOMB_RECOIL_1 },
			{ typeof(BombAmmunition), SFXs.SFX_BOMB_RECOIL_2 },
			{ typeof(FireBombAmmunition), SFXs.SFX_BOMB_RECOIL_3 }
		};

		#endregion

		#region Fields

		private static SoundPlayer sPlayer;

		#endregion

		#region Properties

		/// <summary>
		/// Created on first use as well, so a sound asked for before Initialize still has its
		/// sources.
		/// </summary>
		private static SoundPlayer Player
		{
			get
			{
				if (sPlayer == null)
				{
					sPlayer = SoundPlayer.Create();
				}

				return sPlayer;
			}
		}

		#endregion

		#region Setup

		/// <summary>
		/// Creates the sources and applies the mute the player saved.
		/// </summary>
		public static void Initialize()
		{
			sPlayer = SoundPlayer.Create();
			sPlayer.SetMuted(SaveManager.IsMuted());
		}

		public static bool IsMuted()
		{
			return Player.IsMuted;
		}

		public static void Mute(bool muted)
		{
			Player.SetMuted(muted);
		}

		public static void AddLowerVolumeLock()
		{
			Player.LowerVolumeLocks.AddLock();
		}

		public static void RemoveLowerVolumeLock()
		{
			Player.LowerVolumeLocks.RemoveLock();
		}

		#endregion

		#region Music

		public static void PlayMapMusic()
		{
			Player.PlayMusic(Musics.MAP_MUSIC_INTRO, Musics.MAP_MUSIC_LOOP);
		}

		/// <summary>
		/// Each chapter has its own music, e.g. chapter 1 plays "bgm-chapter1".
		/// </summary>
		public static void PlayGameplayMusic(LevelIdentification levelIdentification)
		{
			Player.PlayMusic(string.Format(Musics.BGM_GAMEPLAY_FORMAT, levelIdentification.ChapterId),
			                 string.Format(Musics.BGM_GAMEPLAY_LOOP_FORMAT, levelIdentification.ChapterId));
		}

		#endregion

		#region Effects

		public static void PlaySlideEffect(bool slideIn)
		{
			Player.PlayEffect(slideIn ? SFXs.SFX_SLIDE_IN : SFXs.SFX_SLIDE_OUT);
		}

		public static void PlayStoreSound(bool opening)
		{
			Player.PlayEffect(opening ? SFXs.SFX_STORE_OPEN : SFXs.SFX_SLIDE_OUT);
		}

		public static void PlayGameStart()
		{
			Player.PlayEffect(SFXs.SFX_GAME_START);
		}

		public static void PlayFlagClick()
		{
			Player.PlayEffect(SFXs.SFX_FLAG_CLICK);
		}

		public static void PlayGameEndedSound(bool won)
		{
			Player.PlayEffect(won ? SFXs.SFX_GAME_OVER_SUCCESS : SFXs.SFX_GAME_OVER_FAIL);
		}

		public static void PlayStarSound(int starNumber)
		{
			Player.PlayEffect(string.Format(SFXs.SFX_GAME_OVER_STAR_FORMAT, starNumber));
		}

		public static void PlayStarLossSound()
		{
			Player.PlayEffect(SFXs.SFX_STAR_LOSS);
		}

		public static void PlayCannonStartAiming(Type ammunitionType)
		{
			string sound;
			if (ammunitionType != null && AIMING_SOUNDS.TryGetValue(ammunitionType, out sound))
			{
				Player.PlayEffect(sound);
			}
		}

		/// <summary>
		/// The fire bomb leaves with its own blast.
		/// </summary>
		public static void PlayCannonShot(Ammunition ammunition)
		{
			Player.PlayEffect(ammunition is FireBombAmmunition ? SFXs.SFX_FIRE_2 : SFXs.SFX_FIRE);
		}

		/// <summary>
		/// One sound per strength: heavy plays "sfx-bullet1", weak "sfx-bullet3".
		/// </summary>
		public static void PlayExplosion(ExplosionTypes explosionType)
		{
			switch (explosionType)
			{
				case ExplosionTypes.HeavyExplosion:
					Player.PlayEffect(SFXs.SFX_BULLET_1);
					break;
				case ExplosionTypes.MediumExplosion:
					Player.PlayEffect(SFXs.SFX_BULLET_2);
					break;
				default:
					Player.PlayEffect(SFXs.SFX_BULLET_3);
					break;
			}
		}

		public static void PlayArcaneExplosionSound()
		{
			Player.PlayEffect(SFXs.SFX_BEHOLDER_EXPLOSION);
		}

		/// <summary>
		/// A kind of character with no sound of its own dies as a human.
		/// </summary>
		public static void PlayDeathSound(Character character)
		{
			string sound;
			if (!DEATH_SOUNDS.TryGetValue(character.GetType(), out sound))
			{
				sound = SFXs.SFX_HUMAN_DEATH;
			}

			Player.PlayEffect(sound);
		}

		public static void PlayShieldBreakSound(Character character)
		{
			Player.PlayEffect(SFXs.SFX_SHIELD_BREAK);
		}

		public static void PlayShieldUpSound()
		{
			Player.PlayEffect(SFXs.SFX_SHIELD_UP);
		}

		public static void PlayGnomeIn()
		{
			Player.PlayEffect(SFXs.SFX_GNOME_IN);
		}

		public static void PlayGnomeOut()
		{
			Player.PlayEffect(SFXs.SFX_GNOME_OUT);
		}

		public static void PlayGnomeTransition()
		{
			Player.PlayEffect(SFXs.SFX_GNOME_TRANSITION);
		}

		public static void PlayGolemDamage()
		{
			Player.PlayEffect(SFXs.SFX_GOLEM_DAMAGE);
		}

		public static void PlayKingSpeech()
		{
			Player.PlayEffect(SFXs.SFX_KING_SPEECH);
		}

		public static void PlayCloudsSound()
		{
			Player.PlayEffect(SFXs.SFX_CLOUDS);
		}

		public static void PlayDiamondEffect()
		{
			Player.PlayEffect(SFXs.SFX_DIAMOND);
		}

		public static void PlayDiamondArrivalEffect()
		{
			Player.PlayEffect(SFXs.SFX_DIAMOND_COUNTER);
		}

		public static void PlayBoughtSound()
		{
			Player.PlayEffect(SFXs.SFX_BOUGHT);
		}

		public static void PlayEquipSound(SkinStoreItem skinStoreItem)
		{
			Player.PlayEffect(skinStoreItem is HatStoreItem ? SFXs.SFX_HAT_EQUIP : SFXs.SFX_CANNON_EQUIP);
		}

		public static void PlayTargetSound()
		{
			Player.PlayEffect(SFXs.SFX_TARGET);
		}

		public static void PlayClickFailSound()
		{
			Player.PlayEffect(SFXs.SFX_CLICK_FAIL);
		}

		#endregion

		#region Sources

		/// <summary>
		/// Holds the sources on an object kept across scenes and moves the music volumes each frame.
		/// </summary>
		private sealed class SoundPlayer : MonoBehaviour
		{
			private AudioSource mEffectsSource;
			/// <summary>
			/// The music playing now and the one fading out; they swap at each change of music.
			/// </summary>
			private AudioSource mMusicSource;
			private AudioSource mFadingMusicSource;
			private MusicsAsset mMusics;
			private Dictionary<string, AudioClip> mEffects = new Dictionary<string, AudioClip>();
			private Semaphore mLowerVolumeLocks = new Semaphore(null);
			/// <summary>
			/// Alias of the intro of the music playing, so asking for it again does not restart it.
			/// </summary>
			private string mMusicAlias;
			/// <summary>
			/// Set while an intro plays; it takes over the source when the intro ends.
			/// </summary>
			private AudioClip mLoopToPlay;
			private float mMusicVolume = GameConstants.DEFAULT_MUSIC_VOLUME;
			private float mCrossfadeElapsed = GameConstants.DEFAULT_CROSSFADE_DURATION;
			private bool mIsMuted;

			public static SoundPlayer Create()
			{
				var gameObject = new GameObject(typeof(SoundController).Name);
				DontDestroyOnLoad(gameObject);

				var player = gameObject.AddComponent<SoundPlayer>();
				player.mMusics = Resources.Load<MusicsAsset>(Folders.ScriptableObjects + "/" + typeof(MusicsAsset).Name);
				player.mEffectsSource = gameObject.AddComponent<AudioSource>();
				player.mMusicSource = gameObject.AddComponent<AudioSource>();
				player.mFadingMusicSource = gameObject.AddComponent<AudioSource>();
				player.ApplyVolumes();

				return player;
			}

			public bool IsMuted
			{
				get { return mIsMuted; }
			}

			public Semaphore LowerVolumeLocks
			{
				get { return mLowerVolumeLocks; }
			}

			public void SetMuted(bool muted)
			{
				mIsMuted = muted;
				mEffectsSource.mute = mMusicSource.mute = mFadingMusicSource.mute = muted;
			}

			public void PlayMusic(string introAlias, string loopAlias)
			{
				if (introAlias.Equals(mMusicAlias))
				{
					return;
				}

				mMusicAlias = introAlias;
				AudioClip intro = mMusics.GetAudioClip(introAlias);
				AudioClip loop = mMusics.GetAudioClip(loopAlias);

				AudioSource previousSource = mMusicSource;
				mMusicSource = mFadingMusicSource;
				mFadingMusicSource = previousSource;
				mCrossfadeElapsed = 0;

				// With no intro the loop starts at once.
				if (intro != null)
				{
					Play(mMusicSource, intro, false);
					mLoopToPlay = loop;
				}
				else
				{
					Play(mMusicSource, loop, true);
					mLoopToPlay = null;
				}

				ApplyVolumes();
			}

			public void PlayEffect(string effectName)
			{
				AudioClip clip;
				if (!mEffects.TryGetValue(effectName, out clip))
				{
					clip = Resources.Load<AudioClip>(SOUNDS_FOLDER + "/" + effectName);
					mEffects[effectName] = clip;
				}

				if (clip != null)
				{
					mEffectsSource.PlayOneShot(clip);
				}
			}

			private static void Play(AudioSource source, AudioClip clip, bool loop)
			{
				if (clip == null)
				{
					source.Stop();
					return;
				}

				source.clip = clip;
				source.loop = loop;
				source.Play();
			}

			/// <summary>
			/// Real time, so the music keeps fading while the game is paused.
			/// </summary>
			private void Update()
			{
				float deltaTime = Time.unscaledDeltaTime;

				float targetVolume = mLowerVolumeLocks.IsLocked ? GameConstants.LOWERED_MUSIC_VOLUME : GameConstants.DEFAULT_MUSIC_VOLUME;
				mMusicVolume = Mathf.MoveTowards(mMusicVolume, targetVolume, GameConstants.VOLUME_FADE_VELOCITY * deltaTime);

				if (mCrossfadeElapsed < GameConstants.DEFAULT_CROSSFADE_DURATION)
				{
					mCrossfadeElapsed = Mathf.Min(mCrossfadeElapsed + deltaTime, GameConstants.DEFAULT_CROSSFADE_DURATION);
					if (mCrossfadeElapsed >= GameConstants.DEFAULT_CROSSFADE_DURATION)
					{
						mFadingMusicSource.Stop();
					}
				}

				// The intro has ended: its loop goes on in the same source.
				if (mLoopToPlay != null && !mMusicSource.isPlaying)
				{
					Play(mMusicSource, mLoopToPlay, true);
					mLoopToPlay = null;
				}

				ApplyVolumes();
			}

			private void ApplyVolumes()
			{
				float fadeIn = mCrossfadeElapsed / GameConstants.DEFAULT_CROSSFADE_DURATION;
				mMusicSource.volume = mMusicVolume * fadeIn;
				mFadingMusicSource.volume = mMusicVolume * (1 - fadeIn);
			}
		}

		#endregion
	}
}
