using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
    /// <summary>
    /// Quando este componente está anexado a um elemento da fase, ele fica receptivo as explosões criadas pelo
    /// método <see cref="peldador.NewToyWars.Levels.ExplosionManager.Make"/>
    /// </summary>
	[DisallowMultipleComponent]
	public class ExplosionReceiver : MonoBehaviour
	{
		public delegate void ExplosionReceiverHandle(Vector3 point, float radius);

		public event ExplosionReceiver.ExplosionReceiverHandle OnExplosionReceived;

		/// <summary>
		/// Called by ExplosionManager once per explosion. It needs at least one subscriber, because
		/// the event is invoked without a null check.
		/// </summary>
		internal void ExplosionReceived(Vector3 point, float radius)
		{
			this.OnExplosionReceived(point, radius);
		}
	}
}
