using System;
using UnityEngine;
using peldador.Utils;
using peldador.Utils.Animations;

namespace peldador.MedievalToyWars.Map
{
    /// <summary>
    /// Balloon over a mine: a diamond when its diamonds are ready, else the time left until they
    /// are. It bumps each time its mode changes.
    /// </summary>
    [DisallowMultipleComponent]
    public class MineBalloon : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private GameObject _diamondIcon;

        [SerializeField]
        private tk2dTextMesh _timerText;

        private MineBalloonMode? mMode;

        #endregion

        #region Methods

        public void SetDiamondsMode()
        {
            SetMode(MineBalloonMode.Diamonds);
        }

        public void SetTimerMode(TimeSpan remainingTime)
        {
            SetMode(MineBalloonMode.Timer);
            SetTime(remainingTime);
        }

        /// <summary>
        /// Hours are shown only from one hour on, e.g. "59:30" or "01:59:30".
        /// </summary>
        public void SetTime(TimeSpan remainingTime)
        {
            _timerText.text = remainingTime.ToGameStringFormat(false);
        }

        private void SetMode(MineBalloonMode mode)
        {
            if (mMode == mode)
            {
                return;
            }

            mMode = mode;
            _diamondIcon.SetActive(mode == MineBalloonMode.Diamonds);
            _timerText.gameObject.SetActive(mode == MineBalloonMode.Timer);

            var scaleAnimation = new GameobjectAbsoluteScaleAnimation(GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetTimes(),
                                                                      GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetScales(),
                                                                      GameConstants.MINE_BALLOON_TIME_AND_SCALE.GetFirstScale());
            CodeAnimationManager.Instance.ActivateAnimation(scaleAnimation, gameObject);
        }

        #endregion
    }
}
