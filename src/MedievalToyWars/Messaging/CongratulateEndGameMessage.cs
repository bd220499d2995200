/*
 * Map message shown when a campaign ends. It creates a FinishedCampaignListener, focuses the
 * camera on the completed level and opens ChapterCompletedView. When that view closes, it can
 * optionally focus the next chapter's last open level before releasing the hang-up action,
 * searching later chapters first and then earlier ones.
 */
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Serializables;
using peldador.NewToyWars.Views;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Messaging
{
    public class CongratulateEndGameMessage : BaseMessage
    {
        #region Properties

        private LevelIdentification mCompletedLevelIdentification;

        private Action mHangUpAction;
        /// <summary>
        /// Settable after construction and read only when the completed view closes.
        /// </summary>
        private bool _mFocusOnNextAvailableFlag;

        #endregion

        #region Constructors

        public CongratulateEndGameMessage(LevelIdentification completedLevelIdentification, bool focusOnNextAvailableFlag)
        {
            mCompletedLevelIdentification = completedLevelIdentification;
            _mFocusOnNextAvailableFlag = focusOnNextAvailableFlag;
        }

        #endregion

        #region Properties

        public bool FocusOnNextAvailableFlag
        {
            get
            {
                return _mFocusOnNextAvailableFlag;
            }
            set
            {
                _mFocusOnNextAvailableFlag = value;
            }
        }

        #endregion

        #region BaseMessage Methods

        /// <summary>
        /// Always returns true; the hang-up is released from OnClose, not here.
        /// </summary>
        public override bool Deliver(Action hangUpAction)
        {
            FinishedCampaignListener.Create(mCompletedLevelIdentification);

            this.mHangUpAction = hangUpAction;

            BaseMapView mapView = UnityEngine.Object.FindObjectOfType<BaseMapView>();

            Vector2 pos = mapView[mCompletedLevelIdentification].transform.position;
            mapView.FocusWithVelocity(pos, 0.8f, () =>
            {
                GameObject view = ViewLoader.Instance.LoadView(ViewsNames.ChapterCompletedView);
                ChapterCompletedView chapterCompletedView = view.GetComponent<ChapterCompletedView>();
                chapterCompletedView.OnClose += OnClose;
                LayerManager.Instance.AddLayerOnTop(chapterCompletedView.gameObject, true);
            });

            return true;
        }

        private void OnClose(ChapterCompletedView chapterCompletedView)
        {
            chapterCompletedView.OnClose -= OnClose;


            // Without the flag, or when no chapter has an open level, the queue continues
            // immediately.
            if (FocusOnNextAvailableFlag)
            {
                BaseMapView mapView = UnityEngine.Object.FindObjectOfType<BaseMapView>();

                LevelIdentification flagToPoint = this.FindNextFlagToPoint();
                if (flagToPoint != null)
                {
                    // The hang-up is the focus completion callback, so the queue resumes only
                    // after the camera arrives.
                    mapView.FocusWithVelocity(mapView[flagToPoint].transform.position, 0.8f, mHangUpAction);
                }
                else
                {
                    mHangUpAction();
                }
            }
            else
            {
                mHangUpAction();
            }
        }

        /// <summary>
        /// Splits chapters by id around the completed one, skipping that chapter itself. It returns
        /// the last available unaccomplished level of the first chapter that has one. For example,
        /// completing a level in chapter 3 of chapters 1 to 5 checks 4, 5, 1, 2, each group keeping
        /// the order GetAllChapters returns.
        /// </summary>
        private LevelIdentification FindNextFlagToPoint()
        {
            // ordenando em futuro e passado para selecionar o proximo mais
            // proximo do capitulo atual
            Chapter[] chapters = ChaptersDatabase.GetAllChapters();
            var inThePast = new System.Collections.Generic.List<Chapter>();
            var inTheFuture = new System.Collections.Generic.List<Chapter>();
            foreach (Chapter chapter in chapters)
            {
                ChapterIdentification chapterIdentification = chapter.Identification;
                if (chapterIdentification.ChapterId > mCompletedLevelIdentification.ChapterId)
                {
                    inTheFuture.Add(chapter);
                }
                else if (chapterIdentification.ChapterId < mCompletedLevelIdentification.ChapterId)
                {
                    inThePast.Add(chapter);
                }
            }

            var inOrder = new System.Collections.Generic.Queue<Chapter>(inTheFuture.Concat(inThePast));
            while (inOrder.Count > 0)
            {
                Chapter currentChapter = inOrder.Dequeue();

                LevelIdentification lastAvailableLevel = currentChapter.GetLastAvailableLevel(includingAccomplished: false);
                if (lastAvailableLevel != null)
                {
                    return lastAvailableLevel;
                }
            }

            return null;

        }

        #endregion
    }
}
