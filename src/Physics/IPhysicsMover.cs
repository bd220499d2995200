using UnityEngine;

namespace peldador.Physics
{
	/// <summary>
	/// Model of component whose purpose is control a physics engine capable of performing remote movements,
	/// trying to keep the square trajectory of the object without changing the current object's direction.
	/// </summary>
	public interface IPhysicsMover
	{
		/// <summary>
		/// Sets the position of the object controlled by this mover to the given point using physics engine, 
		/// with the smallest effects on the current movement's trajectory.
		/// </summary>
		/// <param name="position">Position.</param>
		void Move (Vector3 position);
	}
}
