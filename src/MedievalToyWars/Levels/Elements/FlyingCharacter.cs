/*
 * Base for flying enemies that take two explosions. The first stops their movement, adds a 2D-mode
 * rigidbody, moves them to the die depth and raises BeginFalling. A second explosion, or a
 * collision while falling in a later frame, kills them: the subclass's OnKill runs, the character
 * dies, the object is destroyed and a new explosion is made with the serialized radius. Subclasses
 * supply visuals through OnExplode, OnKill and OnTurn. Turn notices come from a
 * LimitedLineMovement's way changes, for sinusoidal or horizontal linear movement.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Movements;
using peldador.Utils;
using peldador.Utils.Pause;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    using peldador.MedievalToyWars.Levels;
    using peldador.Utils;

    [RequireComponent(typeof(ExplosionReceiver))]
    public abstract class FlyingCharacter : Character
    {
        public delegate void FlyingCharacterHandler(FlyingCharacter flyingCharacter);
        /// <summary>
        /// Raised once, when the first explosion knocks the character down.
        /// </summary>
        public event FlyingCharacterHandler BeginFalling;

        private bool mAlreadyReceivedExplosion;
        /// <summary>
        /// Frame of the first hit; collisions reported in that same frame are ignored when falling.
        /// </summary>
        private int mFrameNumberWhenHit;

        private bool _mIsFalling;
        protected bool IsFalling
        {
            get { return _mIsFalling; }
        }

        private BaseMovement _mBaseMovement;
        protected BaseMovement Movement
        {
            get { return _mBaseMovement; }
        }

        [SerializeField]
        private float _explosionRadius;

        protected override void Awake()
        {
            base.Awake();

            ExplosionReceiver explosionReceiver = GetComponent<ExplosionReceiver>();
            explosionReceiver.OnExplosionReceived += OnExplosionReceivedEvent;

            // Any BaseMovement is kept for Disable; only a LimitedLineMovement is subscribed for
            // way changes.
            _mBaseMovement = GetComponent<BaseMovement>();
            if (_mBaseMovement is LimitedLineMovement)
            {
                LimitedLineMovement limitedLineMovement = (LimitedLineMovement)_mBaseMovement;
                limitedLineMovement.OnChangeWay += MovementOnChangeWay;
            }

            _mIsFalling = false;
        }

        private void MovementOnChangeWay(LimitedLineMovement movement, LinearMovementWay newWay)
        {
            // Vertical linear movements change way without calling OnTurn.
            if (movement is SenoidalMovement ||
                (movement is LinearMovement && ((LinearMovement)movement).Direction == LinearMovementDirection.Horizontal))
                OnTurn(newWay);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (CurrentCharacterState == CharacterState.Alive)
            {
                if (IsFalling && Time.frameCount > mFrameNumberWhenHit)
                {
                    // Uses the centre of the contacts' bounding box, on this object's z. Contacts
                    // at (0,0) and (2,4) give (1,2); with the object at (3,2), the kill point is
                    // the midpoint (2,2). It reads contacts[0], so at least one contact is
                    // assumed.
                    float xMin = collision.contacts[0].point.x;
                    float xMax = xMin;
                    float yMin = collision.contacts[0].point.y;
                    float yMax = yMin;
                    for (int i = 1; i < collision.contacts.Length; i++)
                    {
                        xMin = Mathf.Min(xMin, collision.contacts[i].point.x);
                        xMax = Mathf.Max(xMax, collision.contacts[i].point.x);
                        yMin = Mathf.Min(yMin, collision.contacts[i].point.y);
                        yMax = Mathf.Max(yMax, collision.contacts[i].point.y);
                    }
                    Vector3 contactPoint = new Vector3((xMin + xMax) / 2, (yMin + yMax) / 2, transform.position.z);
                    Kill((transform.position + contactPoint) / 2);
                }
            }
        }

        private void OnExplosionReceivedEvent(Vector3 point, float radius)
        {
            // Dead characters ignore further explosions.
            if (CurrentCharacterState == CharacterState.Alive)
            {
                OnExplosionReceived(point, radius);
            }
        }

        protected virtual void OnExplosionReceived(Vector3 point, float radius)
        {
            if (IsFalling)
                Kill(point);
            else if (!IsFalling && !mAlreadyReceivedExplosion)
            {
                // The knock-down: movement stops and physics takes over in 2D mode, then the depth
                // moves to Z_POSITION_ON_DIE.
                _mBaseMovement.Disable();
                gameObject.AddComponent<Rigidbody>();
                gameObject.rigidbody.Set2DMode();
                transform.position = new Vector3(transform.position.x, transform.position.y, GameConstants.Z_POSITION_ON_DIE);
                OnExplode(point);
                _mIsFalling = true;
                // Recorded so the collision check skips contacts from this same frame.
                mFrameNumberWhenHit = Time.frameCount;

                if (BeginFalling != null)
                    BeginFalling(this);

                mAlreadyReceivedExplosion = true;
            }
        }

        /// <summary>
        /// Order: subclass effects, then Die, then Unity's deferred Destroy, then a new explosion
        /// at the same point with this character's radius.
        /// </summary>
        private void Kill(Vector3 contactPoint)
        {
            OnKill(contactPoint);
            Die();
            Destroy(gameObject);
            ExplosionManager.Make(contactPoint, _explosionRadius);
        }

        protected abstract void OnKill(Vector3 contactPoint);
        protected abstract void OnExplode(Vector3 contactPoint);
        protected abstract void OnTurn(LinearMovementWay newWay);
    }
}
