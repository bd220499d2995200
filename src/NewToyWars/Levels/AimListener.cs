/*
 * Turns one finger's touches into aiming and firing of SelectedCannon. Began claims a finger when
 * none is held, Moved re-aims with it, and Ended fires when the last aim is valid and CanShoot is
 * true, or else ends aiming. Aim gets a launch velocity from TrajectoryCalculator, lets the cannon
 * accept it and caches what the preview needs; LateUpdate redraws that preview at set intervals.
 * The cannon, drawer, delimiter and calculator must be assigned before the first touch, since they
 * are used directly.
 */
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.TrajectoryCalculators;
using peldador.NewToyWars.Levels.TrajectoryDelimiters;
using peldador.NewToyWars.Levels.TrajectoryDrawers;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.NewToyWars.Levels
{
    public class AimListener : IInputReceivable
    {
        private Camera mCamera;
        /// <summary>
        /// True once StartAiming ran for the current gesture; a failed Began leaves it false so a
        /// later valid Moved can start aiming.
        /// </summary>
        private bool mCouldBeganStartAiming;

        private Cannon _mSelectedCannon;
        private BaseTrajectoryDrawer _mTrajectoryDrawer;
        private BaseTrajectoryDelimiter _mTrajectoryDelimiter;
        private BaseTrajectoryCalculator _mTrajectoryCalculator;

        private float mCurrentTime;
        private bool mCanDrawTrajectory;

        /// <summary>
        /// Values from the last accepted Aim, cached so the periodic redraw repeats the same
        /// trajectory.
        /// </summary>
        private Vector2 mUsedTouchedWorldPosition;
        private float mUsedTimeToShotArrive;
        private float mUsedYGravity;

        private bool _mCanShoot = true;

        /// <summary>
        /// Compared with a squared distance, so 0.3 asks for a distance of about 0.55 world units.
        /// </summary>
        private float _mSquaredMinimumMagnitudeToShot = 0.3f;

        public bool CanShoot
        {
            get { return _mCanShoot; }
            set { _mCanShoot = value; }
        }

#pragma warning disable
        private void Awake()
        {
            mCamera = gameObject.GetParentCamera();
        }
#pragma warning restore

        public float IntervalToDrawTrajectory { get; set; }

        public Cannon SelectedCannon
        {
            get { return _mSelectedCannon; }
            set { _mSelectedCannon = value; }
        }

        public BaseTrajectoryDrawer TrajectoryDrawer
        {
            get { return _mTrajectoryDrawer; }
            set { _mTrajectoryDrawer = value; }
        }

        public BaseTrajectoryDelimiter TrajectoryDelimiter
        {
            get { return _mTrajectoryDelimiter; }
            set { _mTrajectoryDelimiter = value; }
        }

        public delegate Vector2 TouchOffsetHandle(Vector2 bombExitOffset);

        public TouchOffsetHandle TouchOffsetGenerator { get; set; }

        public BaseTrajectoryCalculator TrajectoryCalculator
        {
            get { return _mTrajectoryCalculator; }
            set { _mTrajectoryCalculator = value; }
        }

        public float SquaredMinimumMagnitudeToShot
        {
            get { return _mSquaredMinimumMagnitudeToShot; }
            set { _mSquaredMinimumMagnitudeToShot = value; }
        }

        public override void ResetFingerId()
        {
            base.ResetFingerId();
            // Drops the gesture: the cannon stops aiming and the preview is cleared and disabled.
            SelectedCannon.EndAiming();
            TrajectoryDrawer.Clear();
            mCanDrawTrajectory = false;
        }

        public override void OnStart()
        {
        }

        public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
        {
            Vector3 touchedWorldPosition = mCamera.ScreenToWorldPoint(screenPosition);

            switch (touchPhase)
            {
                case InputManager.TouchPhases.Began:
                    // A second finger is ignored while one is already aiming.
                    if (!HasFingerPressed)
                    {
                        mCurrentFingerId = fingerId;

                        if (Aim(touchedWorldPosition))
                        {
                            StartAimingWithTheCannon();
                        }
                        else
                        {
                            mCouldBeganStartAiming = false;
                        }
                    }
                    break;
                case InputManager.TouchPhases.Moved:
                    if (fingerId == mCurrentFingerId && Aim(touchedWorldPosition))
                    {
                        if (!mCouldBeganStartAiming)
                            StartAimingWithTheCannon();
                    }
                    break;
                case InputManager.TouchPhases.Ended:
                    if (fingerId == mCurrentFingerId)
                    {
                        // Fires only if the release point still aims validly; otherwise aiming
                        // ends without a shot.
                        if (Aim(touchedWorldPosition) && CanShoot)
                        {
                            SelectedCannon.Fire(AmmunitionFactory.CreateAmmunition());
                        }
                        else
                        {
                            SelectedCannon.EndAiming();
                        }

                        TrajectoryDrawer.Clear();
                        mCanDrawTrajectory = false;
                        RemoveFingerId();
                    }
                    break;
            }
            return base.OnTouch(screenPosition, touchPhase, fingerId);
        }

        private void StartAimingWithTheCannon()
        {
            mCouldBeganStartAiming = true;
            SelectedCannon.StartAiming();
        }

#pragma warning disable
        private void LateUpdate()
        {
            mCurrentTime += Time.deltaTime;

            // Redraws every IntervalToDrawTrajectory seconds; at zero or below it redraws every
            // frame.
            if (mCurrentTime >= IntervalToDrawTrajectory)
            {
                mCurrentTime = 0;
                DrawTrajectory();
            }
        }
#pragma warning restore

        private void DrawTrajectory()
        {
            if (mCanDrawTrajectory)
            {
                // CanShoot is passed so the drawer can show a preview that cannot be fired.
                TrajectoryDrawer.Draw(TrajectoryDelimiter.GetPoints(SelectedCannon.BombExitPosition, SelectedCannon.LaunchVelocity, mUsedTouchedWorldPosition, mUsedTimeToShotArrive, mUsedYGravity), CanShoot);
            }
        }

        private bool Aim(Vector2 touchedWorldPosition)
        {
            TrajectoryDrawer.Clear();

            Vector2 turretPosition = SelectedCannon.TurretPosition;

            if (TouchOffsetGenerator != null)
            {
                // The offset generator receives the vector from the turret to the bomb exit and
                // shifts the touch point.
                touchedWorldPosition += TouchOffsetGenerator(SelectedCannon.BombExitPosition - turretPosition);
            }

            // A valid aim is at or above the turret's height and far enough away; with the turret
            // at (0,0), touch (0.3,0.4) gives 0.25, below 0.3 and refused, while (0.4,0.4) gives
            // 0.32 and passes.
            if (touchedWorldPosition.y >= turretPosition.y && touchedWorldPosition.GetDistanceSquared(turretPosition) >= SquaredMinimumMagnitudeToShot)
            {
                float gravity = TrajectoryCalculator.GetGravity();
                Vector2 launchVelocity = TrajectoryCalculator.CalculateLaunchVelocity(touchedWorldPosition, turretPosition);
                // The cannon may refuse the target, which makes the aim invalid.
                if (SelectedCannon.SetTurretTarget(launchVelocity, gravity))
                {
                    // Time to arrive is computed from the cannon's LaunchVelocity after it
                    // accepted the target, not from the local launchVelocity.
                    float timeToArrive = TrajectoryCalculator.CalculateTimeToArrive(SelectedCannon.LaunchVelocity, touchedWorldPosition, turretPosition);
                    mUsedTouchedWorldPosition = touchedWorldPosition;
                    mUsedTimeToShotArrive = timeToArrive;
                    mUsedYGravity = gravity;
                    mCanDrawTrajectory = true;
                    DrawTrajectory();
                    return true;
                }
            }

            mCanDrawTrajectory = false;
            return false;
        }
    }
}
