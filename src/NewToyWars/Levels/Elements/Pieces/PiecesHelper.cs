using peldador.MedievalToyWars;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements.Pieces
{
	public static class PiecesHelper
	{
		/// <summary>
		/// The payload of pieces thrown by a blast at point: an impulse of the default force that
		/// reaches four times the blast's radius and lifts the pieces a little, the default mass, and
		/// a random spin about z between the torque limits.
		/// </summary>
		public static PieceActionPayload CreateDefaultActionPayload(Vector3 point, float radius)
		{
			ExplosionData explosionData = new ExplosionData(GameConstants.DEFAULT_EXPLOSION_FORCE, point, radius * GameConstants.FORCE_RADIUS_MULTIPLIER, GameConstants.UPWARDS_MODIFIER, ForceMode.Impulse);
			Vector3 torque = new Vector3(0f, 0f, Random.Range(GameConstants.MINIMUM_TORQUE_ROTATION, GameConstants.MAXIMUM_TORQUE_ROTATION));
			return new PieceActionPayload(explosionData, GameConstants.DEFAULT_MASS, torque);
		}
	}
}
