/*
 * Moves the object horizontally back and forth between two limits taken from the parent's x in
 * Awake, and sets its height from a sine of its progress across that span, so it traces a wave.
 * Horizontal speed comes from the span divided by _timeToTravel. Each frame it reverses at a
 * limit, clamps the new x to that limit and recomputes y. After Disable it keeps moving in x
 * without turning or following the wave, and keeps its last height.
 */
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Movements
{
    [DisallowMultipleComponent]
    public class SenoidalMovement : LimitedLineMovement
    {
        [SerializeField]
        private float _timeToTravel;

        [SerializeField]
        private float _frequencyMultiplier;

        [SerializeField]
        private float _waveLengthMultiplier;

        [SerializeField]
        private float _yOffset;

        [SerializeField]
        private bool _invertSine;

        //Fixa flutuando em cima da onda
        private bool mIsDisabled;

        /// <summary>
        /// These values are cached in Awake, so moving the parent later does not shift the
        /// horizontal range, whereas the height reads the parent's y every frame.
        /// </summary>
        private float mXVelocity;
        private float mMinimumLimit;
        private float mMaximumLimit;
        private float mLimitDifference;

        /// <summary>
        /// Scales the wave amplitude and is also added to the vertical offset:
        /// _waveLengthMultiplier 2 gives amplitude 0.6, and _yOffset 1 gives an offset of 1.3.
        /// </summary>
        private const float OFFSET_SCALE = 0.3f;

        private float WaveLengthMultiplier
        {
            get { return this._waveLengthMultiplier * OFFSET_SCALE; }
        }

        private float YOffset
        {
            get { return this._yOffset + OFFSET_SCALE; }
        }

        protected override void Awake()
        {
            base.Awake();
            this.mIsDisabled = false;

            this.mMinimumLimit = transform.parent.position.x + this.MinimumLimit;
            this.mMaximumLimit = transform.parent.position.x + this.MaximumLimit;
            this.mLimitDifference = this.mMaximumLimit - this.mMinimumLimit;
            // With the parent at x 0, limits -4 and 4 and _timeToTravel 2, the span is 8 and the
            // speed is 4 units per second; a _timeToTravel of 0 gives infinity.
            this.mXVelocity = this.mLimitDifference / this._timeToTravel;
        }

        private float GetYPosition(float xPosition, float minimumLimit, float limitDifference, int directionMultiplier)
        {
            // Maps x to progress from 0 to 1 across the span, then to an angle from 0 to 2π; with
            // _frequencyMultiplier 1, one sine period fills the span. With limits -4 and 4, x = 2
            // gives 0.75, an angle of 1.5π and a sine of -1, so y is the parent's y plus the
            // offset minus the amplitude. A zero span divides by zero.
            var xProportion = (xPosition - minimumLimit) / limitDifference;
            var radianInput = xProportion * Mathf.PI * 2f;
            var result = transform.parent.position.y + this.YOffset + Mathf.Sin(radianInput * this._frequencyMultiplier) * this.WaveLengthMultiplier * directionMultiplier;

            return result;
        }

        private void OnDrawGizmosSelected()
        {
            var camera = gameObject.GetParentCamera(false);

            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(new Vector3(camera.transform.position.x + this.MinimumLimit, transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
            Gizmos.DrawCube(new Vector3(camera.transform.position.x + this.MaximumLimit, transform.position.y, Constants.LINEAR_MOVEMENT_CUBE_Z_POSITION), Constants.LINEAR_MOVEMENT_CUBE_SIZE);
        }

        protected override void CustomUpdate()
        {
            var change = false;
            var xPosition = transform.position.x;
            var yPosition = transform.position.y;

            switch (this.CurrentWay)
            {
                case LinearMovementWay.ToMaximum:
                    // Compares against the limits cached in Awake, not against the parent's
                    // current position.
                    change = xPosition >= this.mMaximumLimit;
                    break;

                case LinearMovementWay.ToMinimum:
                    change = xPosition <= this.mMinimumLimit;
                    break;
            }

            if (change && !this.mIsDisabled)
            {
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

            // With _invertSine set, the sine is negated on the way back (signal -1), so the object
            // follows a mirrored curve in each direction; without it, the object retraces the same
            // curve.
            var directionMultiplier = this._invertSine ? signal : 1;
            var newXPosition = xPosition + this.mXVelocity * signal * Time.deltaTime;

            if (!this.mIsDisabled)
            {
                // Clamping puts the object exactly on the limit, so the next frame's >= or <= test
                // reverses it with no overshoot.
                if (this.CurrentWay == LinearMovementWay.ToMaximum && newXPosition >= this.mMaximumLimit)
                {
                    newXPosition = this.mMaximumLimit;
                }
                else if (this.CurrentWay == LinearMovementWay.ToMinimum && newXPosition <= this.mMinimumLimit)
                {
                    newXPosition = this.mMinimumLimit;
                }

                // Height depends only on x, not on time, so the object stays on the same curve
                // across pauses.
                yPosition = this.GetYPosition(newXPosition, this.mMinimumLimit, this.mLimitDifference, directionMultiplier);
            }

            xPosition = newXPosition;

            transform.position = new Vector3(xPosition, yPosition, transform.position.z);
        }

        #region Métodos e Funções Next-Level Methods

        public override void Disable()
        {
            this.mIsDisabled = true;
        }

        #endregion Métodos e Funções Next-Level Methods

        /// <summary>
        /// Editor check that rounds values that are not multiples of 0.5 to the nearest whole
        /// number: 1.3 becomes 1, and 2.5 stays as it is. For any multiple of 0.5, 2π times the
        /// value is a multiple of π, so the sine is zero at both limits.
        /// </summary>
        private void OnValidate()
        {
            if (this._frequencyMultiplier % 0.5 != 0)
            {
                this._frequencyMultiplier = Mathf.Round(this._frequencyMultiplier);
            }
        }
    }
}
