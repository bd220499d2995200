/*
 * Aims a turret sprite and launches ammunition from a marker attached to it. SetTurretTarget
 * validates a desired launch velocity, rotates the turret and stores the velocity corrected for
 * the exit marker's height. Fire then places the ammunition at that marker and launches it with
 * the stored velocity, so a successful SetTurretTarget must come first. StartAiming and EndAiming
 * only raise their events.
 */
using peldador.Physics;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Levels.Elements
{
	[DisallowMultipleComponent]
	public class Cannon : MonoBehaviour
	{
		public delegate void CannonHandler(Cannon cannon);
        public delegate void CannonTargetSetHandler(Cannon cannon, Vector2 velocity);
        public delegate void CannonFireHandler(Cannon cannon, Vector2 velocity, Ammunition ammunition);

		[SerializeField]
		private tk2dBaseSprite _turret;

		/// <summary>
		/// Angle in radians at which the turret sprite has zero rotation; the default of π/2 means
		/// it points straight up.
		/// </summary>
		[SerializeField]
		private float _turretStartingAngle = Mathf.PI / 2f;

		private GameObject mBombExitMarker;

		private Vector2 _mLaunchVelocity;

		private Vector2 _mBombExitOffset;

		public event Cannon.CannonHandler OnStartAiming;

        public event Cannon.CannonTargetSetHandler OnAim;

        public event Cannon.CannonFireHandler OnFire;

        public event Cannon.CannonHandler OnEndAiming;

		public Vector2 BombExitOffset
		{
			get
			{
				return this._mBombExitOffset;
			}
			// Needs Awake to have created the marker first; the value is a position relative to
			// the turret.
			set
			{
                this._mBombExitOffset = value;
				this.mBombExitMarker.transform.localPosition = value;
			}
		}

		public Vector2 TurretPosition
		{
			get
			{
				return this._turret.transform.position;
			}
		}

		public Vector2 BombExitPosition
		{
			get
			{
				return this.mBombExitMarker.transform.position;
			}
		}

		public Vector2 LaunchVelocity
		{
			get
			{
				return this._mLaunchVelocity;
			}
		}

		private void Awake()
		{
            this.mBombExitMarker = new GameObject("BombExitMarker");
            this.mBombExitMarker.transform.parent = this._turret.transform;
            mBombExitMarker.transform.localPosition = Vector3.zero;
		}

		public void StartAiming()
		{
			if (this.OnStartAiming != null)
			{
				this.OnStartAiming(this);
			}
		}

		public void EndAiming()
		{
			if (this.OnEndAiming != null)
			{
				this.OnEndAiming(this);
			}
		}

		public bool SetTurretTarget(Vector2 launchVelocity, float gravity)
		{
            float inclinationAngle = launchVelocity.GetAngle();

			// Rejects velocities that point below the horizontal, leaving the rotation and
			// LaunchVelocity as they were.
			if (inclinationAngle < 0f || inclinationAngle > Mathf.PI)
			{
				return false;
			}

            // Rotating first moves the exit marker, so the height below is measured at this aim.
            // For example, an angle of π/4 with the default start gives a z rotation of -45
            // degrees.
            this._turret.transform.rotation = Quaternion.Euler(0f, 0f, (inclinationAngle - this._turretStartingAngle) * Mathf.Rad2Deg);

            float height = this.BombExitPosition.y - this.TurretPosition.y;
            float sy = SimulatedPhysicsHelper.CalculateFinalVelocityTorricelli(launchVelocity.y, gravity, height);

			// A NaN result rejects the aim: the turret keeps the rotation set above, but
			// LaunchVelocity is not changed.
			if (float.IsNaN(sy))
			{
				return false;
			}

			this._mLaunchVelocity = new Vector2(launchVelocity.x, sy);

            // The corrected vertical speed changes the direction, so the turret is rotated again
            // to match it.
            inclinationAngle = this._mLaunchVelocity.GetAngle();

            this._turret.transform.rotation = Quaternion.Euler(0f, 0f, (inclinationAngle - this._turretStartingAngle) * Mathf.Rad2Deg);

			if (this.OnAim != null)
			{
				this.OnAim(this, this.LaunchVelocity);
			}

			return true;
		}

		public void Fire(Ammunition ammunition)
		{
            // The ammunition joins the cannon's parent and keeps the cannon's depth, taking only x
            // and y from the exit marker.
            ammunition.transform.parent = this.transform.parent;
            ammunition.transform.position = new Vector3(this.BombExitPosition.x, this.BombExitPosition.y, this.transform.position.z);
			ammunition.Launch(this._mLaunchVelocity);

			if (this.OnFire != null)
			{
				this.OnFire(this, this._mLaunchVelocity, ammunition);
			}
		}
	}

}
