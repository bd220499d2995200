/*
 * A static enemy that takes two explosions. The first marks it as dirt, runs mutable pieces with
 * an empty payload, activates its hidden rock pieces, blasts them from the explosion point and
 * plays a damage sound. The second goes through the base explosion and a death sound. GolemRock
 * only exposes the BasePiece on its object.
 */
using peldador.NewToyWars.Levels;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    using peldador.NewToyWars.Levels.Elements.Pieces;

    [RequireComponent(typeof(RandomTimeActionMaker))]
    [RequireComponent(typeof(Animator))]
    public class Golem : StaticCharacter
    {
        Animator mAnimator;
        bool mIsDirt;

        protected override void Awake()
        {
            base.Awake();

            mIsDirt = false;

            mAnimator = GetComponent<Animator>();
            RandomTimeActionMaker randomTimeActionMaker = GetComponent<RandomTimeActionMaker>();
            randomTimeActionMaker.DoActionDelegate = PlayStartAnimation;
        }

        private void PlayStartAnimation()
        {
            mAnimator.Play(GolemAnimations.GolemIdle.ToString());
        }

        protected override bool FixScaleOnExplode
        {
            get
            {
                return false;
            }
        }

        protected override void OnExplode(Vector3 point, float radius)
        {
            if (mIsDirt)
            {
                // Only the second explosion reaches the base handling.
                base.OnExplode(point, radius);
                SoundController.PlayDeathSound(this);
            }
            else
            {
                mIsDirt = true;

                // Pieces matching MutablePiece are run with the empty payload, with no explosion
                // data.
                PieceManager.RunPiecesFiltering(piece => piece is MutablePiece, PieceActionPayload.EMPTY);

                // Passing true includes inactive children, so rocks kept disabled until now are
                // found.
                GolemRock[] golemRocks = GetComponentsInChildren<GolemRock>(true);
                foreach (GolemRock golemRock in golemRocks)
                {
                    golemRock.gameObject.SetActive(true);
                    // Each rock is run with a payload built from this explosion's point and
                    // radius.
                    PieceManager.RunPiece(golemRock.Piece, PiecesHelper.CreateDefaultActionPayload(point, radius));
                }

                SoundController.PlayGolemDamage();
            }
        }
    }

    public class GolemRock : MonoBehaviour
    {
        private BasePiece _mPiece;
        public BasePiece Piece
        {
            get { return _mPiece; }
        }

        private void Awake()
        {
            // Cached once; it stays null if the object has no BasePiece.
            _mPiece = GetComponent<BasePiece>();
        }
    }
}
