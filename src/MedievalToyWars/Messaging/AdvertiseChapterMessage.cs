/*
 * Map message that advertises a chapter. On delivery it finds the map elements tied to a level
 * constraint, focuses the camera on the first one carrying a Gate and opens ChapterAdvertisingView
 * with a datapack describing the offer. The view's events become analytics of the player's choice,
 * and purchases also remove queued interstitial messages. Closing the view detaches the handlers
 * and releases the hang-up action.
 */
using System;
using System.Collections.Generic;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Map;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Map;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Views;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Messaging
{
    public class AdvertiseChapterMessage : BaseMessage
    {
        #region Properties

        private LevelIdentification _mLevelConstraint;
        private bool mIsAfterFreeText;
        /// <summary>
        /// Chooses both the sell intent passed to the view and which analytics event
        /// BroadcastOfferEvent logs.
        /// </summary>
        private bool mIsFromEndOfCampaign;
        /// <summary>
        /// Stored on delivery and called only from the view's close handler.
        /// </summary>
        private Action mHangUpAction;
        private BaseMapView mMapView;

        #endregion

        #region Constructors

        public AdvertiseChapterMessage(LevelIdentification levelConstraint, bool isAfterFreeText, bool isFromEndOfCampaign)
        {
            _mLevelConstraint = levelConstraint;
            mIsAfterFreeText = isAfterFreeText;
            mIsFromEndOfCampaign = isFromEndOfCampaign;
        }

        #endregion

        #region Properties

        public LevelIdentification LevelConstraint
        {
            get
            {
                return _mLevelConstraint;
            }
        }

        #endregion

        #region BaseMessage Methods

        /// <summary>
        /// Returns true when a gate was found, and the hang-up then comes later from the close
        /// handler; false means nothing was shown.
        /// </summary>
        public override bool Deliver(Action hangUpAction)
        {
            this.mHangUpAction = hangUpAction;

            // The map view is looked up by type on every delivery and then indexed by element
            // identification to reach each shortcut.
            mMapView = UnityEngine.Object.FindObjectOfType<BaseMapView>();
            var mapElementsAssociatedWithConstraint = MapElementsDatabase.Instance.Entries.GetMapElementsAssociatedWithConstraint(_mLevelConstraint);

            // Only the first element with a Gate opens the offer; if none has one, no view opens
            // and the message is delivered at once, so the queue goes on.
            foreach (MapElementIdentification mapElementIdentification in mapElementsAssociatedWithConstraint)
            {
                MapElementShortcut mapElementShortcut = mMapView[mapElementIdentification];
                if (mapElementShortcut.GetComponent<Gate>() != null)
                {
                    mMapView.FocusWithVelocity(mapElementShortcut.transform.position, 0.8f, () =>
                    {
                        GameObject view = ViewLoader.Instance.LoadView(ViewsNames.ChapterAdvertisingView);
                        ChapterAdvertisingView chapterAdvertisingView = view.GetComponent<ChapterAdvertisingView>();
                        chapterAdvertisingView.OnClose += ChapterAdvertisingViewOnClose;
                        chapterAdvertisingView.OnCancel += ChapterAdvertisingViewOnCancel;
                        chapterAdvertisingView.OnPurchaseWithDiamonds += ChapterAdvertisingViewOnPurchaseWithDiamonds;
                        chapterAdvertisingView.OnPurchaseWithRealMoney += ChapterAdvertisingViewOnPurchaseWithRealMoney;

                        // End-of-campaign messages sell the chapter as an offer from another
                        // campaign; all others as the offer shown after the free levels end.
                        var datapack = new ChapterAdvertisingDatapack(this._mLevelConstraint, mIsAfterFreeText, mIsFromEndOfCampaign ? SellChapterIntent.FromOtherCampaignOffer : SellChapterIntent.FromFreeLevelsEndOffer);
                        LayerManager.Instance.AddLayerOnTop(chapterAdvertisingView.gameObject, true, datapack, false, false);
                    });
                    // Returns before the focus completes; the view itself opens in the focus
                    // callback.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both purchase handlers log the choice and drop queued ShowInterstitialMessage entries,
        /// while a cancel only logs.
        /// </summary>
        private void ChapterAdvertisingViewOnPurchaseWithRealMoney(ChapterAdvertisingView chapterAdvertisingView)
        {
            this.BroadcastOfferEvent(CampaignAdvertisingChoice.PurchasedWithInApp);
            RemoveInterstitialMessage();
        }

        private void ChapterAdvertisingViewOnPurchaseWithDiamonds(ChapterAdvertisingView chapterAdvertisingView)
        {
            this.BroadcastOfferEvent(CampaignAdvertisingChoice.PurchasedWithDiamonds);
            RemoveInterstitialMessage();
        }

        private void ChapterAdvertisingViewOnCancel(ChapterAdvertisingView chapterAdvertisingView)
        {
            this.BroadcastOfferEvent(CampaignAdvertisingChoice.ClosedOffer);
        }

        private void RemoveInterstitialMessage()
        {
            // Removes from the map message queue the messages the predicate matches, here those of
            // type ShowInterstitialMessage.
            MapMessageCentral.Instance.Remove(message => message is ShowInterstitialMessage);
        }

        /// <summary>
        /// Detaches all four handlers so this message stops reacting to the view, then lets the
        /// message queue continue.
        /// </summary>
        private void ChapterAdvertisingViewOnClose(ChapterAdvertisingView chapterAdvertisingView)
        {
            chapterAdvertisingView.OnClose -= ChapterAdvertisingViewOnClose;
            chapterAdvertisingView.OnCancel -= ChapterAdvertisingViewOnCancel;
            chapterAdvertisingView.OnPurchaseWithDiamonds -= ChapterAdvertisingViewOnPurchaseWithDiamonds;
            chapterAdvertisingView.OnPurchaseWithRealMoney -= ChapterAdvertisingViewOnPurchaseWithRealMoney;

            mHangUpAction();
        }

        private void BroadcastOfferEvent(CampaignAdvertisingChoice choice)
        {
            if (mIsFromEndOfCampaign)
            {
                AnalyticsController.LogEventWithParameters(new MedievalToyWars.Analytics.Events.OpenedCampaignEndOffer(LevelConstraint, choice));
            }
            else
            {
                AnalyticsController.LogEventWithParameters(new MedievalToyWars.Analytics.Events.OpenedFreeLevelsEndOffer(LevelConstraint, choice));
            }
        }

        #endregion
    }
}
