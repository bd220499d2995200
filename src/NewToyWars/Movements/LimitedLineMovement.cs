/*
 * Adds serialized minimum and maximum limits and a travel direction for subclasses to turn around
 * at. OnChangeWay is raised whenever the runtime direction actually changes.
 */
using System;
using peldador.Utils;
using UnityEngine;

namespace peldador.NewToyWars.Movements
{
    public abstract class LimitedLineMovement : BaseMovement
    {
        #region Delegates

        public delegate void LimitedLineMovementWayHandler(LimitedLineMovement movement, LinearMovementWay newWay);

        #endregion Delegates

        #region Campos

        [SerializeField]
        private float _minimumLimit;

        [SerializeField]
        private float _maximumLimit;

        [SerializeField]
        private LinearMovementWay _way;

        private LinearMovementWay _mCurrentWay;

        #endregion Campos

        #region Eventos

        public event LimitedLineMovementWayHandler OnChangeWay;

        #endregion Eventos

        #region Propriedades

        protected float MinimumLimit
        {
            get { return this._minimumLimit; }
        }

        protected float MaximumLimit
        {
            get { return this._maximumLimit; }
        }

        public LinearMovementWay CurrentWay
        {
            get
            {
                // Outside play mode this returns the serialized starting way, so editor code sees
                // the configured value; during play it returns the runtime copy set in Awake.
                return Application.isPlaying ? this._mCurrentWay : this._way;
            }
            set
            {
                // The event fires only on a real change and after the new value is stored, so
                // handlers read the updated CurrentWay.
                var lastWay = this._mCurrentWay;
                this._mCurrentWay = value;

                if (!lastWay.Equals(value) && OnChangeWay != null)
                    OnChangeWay(this, value);
            }
        }

        #endregion Propriedades

        protected override void Awake()
        {
            base.Awake();
            // Copies the serialized starting way into the runtime field, which the setter then
            // changes at each reversal.
            this._mCurrentWay = _way;
        }
    }
}
