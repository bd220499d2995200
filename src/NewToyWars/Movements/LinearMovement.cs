/*
 * Moves the object back and forth along one axis between two limits measured from its parent's
 * position, reversing once it reaches or passes a limit. Speed is fixed in Awake, either given
 * directly in units per second or derived from the limit span and a travel time. The limits are
 * recomputed from the parent every frame, so moving the parent moves the range.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Movements
{
    [DisallowMultipleComponent]
    public class LinearMovement : LimitedLineMovement
    {
        [SerializeField]
        private LinearMovementDirection _direction;

        [SerializeField]
        private float _velocityPerSecond;

        [SerializeField]
        private LinearVelocityMode _velocityMode;

        /// <summary>
        /// Speed in units per second, set once in Awake.
        /// </summary>
        private float mVelocity;

        protected override void Awake()
        {
            base.Awake();

            // The absolute value makes the sign of the serialized speed irrelevant in this mode;
            // CurrentWay alone sets the direction.
            if (this._velocityMode == LinearVelocityMode.VelocityPerUnitPerSecond)
            {
                this.mVelocity = Mathf.Abs(this._velocityPerSecond);
            }
            else
            {
                // In this mode _velocityPerSecond is the time for one crossing: limits -2 and 3
                // with a value of 2.5 give 5 / 2.5 = 2 units per second. A value of 0 gives
                // infinity, and a negative value gives a negative speed.
                this.mVelocity = Mathf.Abs(this.MinimumLimit - this.MaximumLimit) / this._velocityPerSecond;
            }
        }

        private void OnDrawGizmosSelected()
        {
            // The gizmo cubes are placed from the position of the camera returned by
            // GetParentCamera, while CustomUpdate measures from transform.parent.
            var parentCamera = gameObject.GetParentCamera(false);

            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(new Vector3(this._direction == LinearMovementDirection.Horizontal ? parentCamera.transform.position.x + this.MinimumLimit : transform.position.x, this._direction == LinearMovementDirection.Vertical ? parentCamera.transform.position.y + this.MinimumLimit : transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
            Gizmos.DrawCube(new Vector3(this._direction == LinearMovementDirection.Horizontal ? parentCamera.transform.position.x + this.MaximumLimit : transform.position.x, this._direction == LinearMovementDirection.Vertical ? parentCamera.transform.position.y + this.MaximumLimit : transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
        }

        protected override void CustomUpdate()
        {
            var position = 0f;
            var change = false;

            var parentPosition = 0f;
            var minimumLimit = 0f;
            var maximumLimit = 0f;

            // Any direction value other than these two cases leaves the position and both limits
            // at 0.
            switch (this._direction)
            {
                case LinearMovementDirection.Horizontal:
                    position = transform.position.x;
                    parentPosition = transform.parent.position.x;
                    minimumLimit = parentPosition + this.MinimumLimit;
                    maximumLimit = parentPosition + this.MaximumLimit;
                    break;

                case LinearMovementDirection.Vertical:
                    position = transform.position.y;
                    parentPosition = transform.parent.position.y;
                    minimumLimit = parentPosition + this.MinimumLimit;
                    maximumLimit = parentPosition + this.MaximumLimit;
                    break;
            }

            // The reversal test uses last frame's end position and nothing clamps the result, so
            // the object can pass a limit by up to one step before it turns: at speed 2 and a 0.1
            // s frame, up to 0.2 units.
            switch (CurrentWay)
            {
                case LinearMovementWay.ToMaximum:
                    change = position >= maximumLimit;
                    break;

                case LinearMovementWay.ToMinimum:
                    change = position <= minimumLimit;
                    break;
            }

            if (change)
            {
                // Goes through the property setter so that OnChangeWay is raised.
                this.CurrentWay = this.CurrentWay == LinearMovementWay.ToMaximum ? LinearMovementWay.ToMinimum : LinearMovementWay.ToMaximum;
            }

            var signal = 0;

            switch (this.CurrentWay)
            {
                case LinearMovementWay.ToMaximum:
                    signal = 1;
                    break;

                case LinearMovementWay.ToMinimum:
                    signal = -1;
                    break;
            }

            // The step scales with frame time: speed 2 at a deltaTime of 0.016 moves 0.032 units.
            position += this.mVelocity * signal * Time.deltaTime;

            switch (this._direction)
            {
                case LinearMovementDirection.Horizontal:
                    transform.position = new Vector3(position, transform.position.y, transform.position.z);
                    break;

                case LinearMovementDirection.Vertical:
                    transform.position = new Vector3(transform.position.x, position, transform.position.z);
                    break;
            }
        }

        public LinearMovementDirection Direction { get { return this._direction; } }

        #region Métodos e Funções Next-Level Methods

        /// <summary>
        /// Turns off the component, so Unity stops calling Update and the object stays where it is.
        /// </summary>
        public override void Disable()
        {
            this.enabled = false;
        }

        #endregion Métodos e Funções Next-Level Methods
    }
}
