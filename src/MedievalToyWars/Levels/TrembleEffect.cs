using peldador.NewToyWars.Levels;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels
{
	/// <summary>
	/// Shakes the scene at every explosion: each parent jumps TREMBLE_EFFECT_SHAKE_X to one side
	/// and the other every TREMBLE_EFFECT_SHAKE_TIME_X seconds and TREMBLE_EFFECT_SHAKE_Y up and
	/// down every TREMBLE_EFFECT_SHAKE_TIME_Y seconds, TREMBLE_EFFECT_NUMBER_OF_SHAKES times on each
	/// axis, then goes back to where it was.
	/// </summary>
	[DisallowMultipleComponent]
	public class TrembleEffect : MonoBehaviour
	{
		private GameObject[] _mParentsToShake = new GameObject[0];

		/// <summary>
		/// Rest positions of the parents while a shake runs.
		/// </summary>
		private Vector3[] mRestPositions;

		private float mShakeTime;
		private bool mIsShaking;

		public GameObject[] ParentsToShake
		{
			set { _mParentsToShake = value; }
		}

		private void Awake()
		{
			ExplosionManager.OnExplode += ExplosionManagerOnExplode;
		}

		private void OnDestroy()
		{
			ExplosionManager.OnExplode -= ExplosionManagerOnExplode;
		}

		/// <summary>
		/// A blast during a shake starts the shake again from the same rest positions.
		/// </summary>
		private void ExplosionManagerOnExplode(Vector3 position, float radius)
		{
			if (!mIsShaking)
			{
				mRestPositions = new Vector3[_mParentsToShake.Length];
				for (int i = 0; i < _mParentsToShake.Length; i++)
				{
					mRestPositions[i] = _mParentsToShake[i].transform.localPosition;
				}
			}
			mShakeTime = 0f;
			mIsShaking = true;
		}

		private void Update()
		{
			if (!mIsShaking)
			{
				return;
			}

			mShakeTime += Time.deltaTime;
			int xShake = (int)(mShakeTime / GameConstants.TREMBLE_EFFECT_SHAKE_TIME_X);
			int yShake = (int)(mShakeTime / GameConstants.TREMBLE_EFFECT_SHAKE_TIME_Y);
			mIsShaking = xShake < GameConstants.TREMBLE_EFFECT_NUMBER_OF_SHAKES || yShake < GameConstants.TREMBLE_EFFECT_NUMBER_OF_SHAKES;

			// Each shake step goes to the other side; a finished axis stays at rest.
			float xOffset = GetShakeOffset(xShake, GameConstants.TREMBLE_EFFECT_SHAKE_X);
			float yOffset = GetShakeOffset(yShake, GameConstants.TREMBLE_EFFECT_SHAKE_Y);

			for (int i = 0; i < _mParentsToShake.Length; i++)
			{
				if (_mParentsToShake[i] != null)
				{
					_mParentsToShake[i].transform.localPosition = mRestPositions[i] + new Vector3(xOffset, yOffset, 0f);
				}
			}
		}

		/// <summary>
		/// For 12 shakes of 0.15: even steps give 0.15, odd steps −0.15, step 12 or later 0.
		/// </summary>
		private static float GetShakeOffset(int shake, float amplitude)
		{
			if (shake >= GameConstants.TREMBLE_EFFECT_NUMBER_OF_SHAKES)
			{
				return 0f;
			}
			return shake % 2 == 0 ? amplitude : -amplitude;
		}
	}
}
