/*
 * Offers the player a review prompt as a queued message. Deliver builds a popup with Later and
 * Sure buttons, adds Never when requested, and shows the popup on top of the layer stack. Each
 * button records the choice in save data, removes the popup layer and logs an OfferedReviewOnLevel
 * event. The hang-up action stored at delivery is run only by the popup's close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Views;
using static peldador.MedievalToyWars.Views.PopupDatapack;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Review;
using peldador.NewToyWars;

namespace peldador.MedievalToyWars.Messaging
{
    public class ShowReviewMessage : BaseMessage
    {
        #region Private variables
        private bool mShowNeverButton;
        private GameObject mPopup;
        private LevelIdentification mLevelPlayed;
        private Action mHangUpAction;
        #endregion
        

        #region Constructors
        public ShowReviewMessage(LevelIdentification levelPlayed, bool showNeverButton) : base()
        {
            mShowNeverButton = showNeverButton;
            mLevelPlayed = levelPlayed;
        }
        #endregion
        

        #region Properties
        public override bool NeedsToDeliver
        {
            get
            {
                // Returns false when there is no network reachability or when ReviewManager
                // reports no review method.
                return Application.internetReachability != NetworkReachability.NotReachable && ReviewManager.HasReviewMethod;
            }
        }
        #endregion
        

        #region BaseMessage implementation
        public override bool Deliver(Action hangUpAction)
        {
            mHangUpAction = hangUpAction;

            mPopup = ViewLoader.Instance.LoadView(ViewsNames.PopupView);

            List<ButtonDefinition> popupButtons = new List<ButtonDefinition>();
            // When shown, the Never button comes first. The popup type below must match the button
            // count: three buttons with Never, two without.
            if (mShowNeverButton)
                popupButtons.Add(new ButtonDefinition(LocalizationManager.GetText("INTERFACE", "NEVER_TEXT").ToUpperInvariant(), OnNeverClick));
            
            popupButtons.Add(new ButtonDefinition(LocalizationManager.GetText("INTERFACE", "LATER_TEXT").ToUpperInvariant(), OnLaterClick, true));
            popupButtons.Add(new ButtonDefinition(LocalizationManager.GetText("INTERFACE", "SURE_TEXT").ToUpperInvariant(), OnYesClick));
            LayerManager.Instance.AddLayerOnTop(mPopup, true,
                new PopupDatapack(mShowNeverButton ? PopupType.ThreeButtons : PopupType.TwoButtons, PopupSizes.Medium,
                                  ReviewTextProvider.GetReviewText(), OnCloseView, popupButtons.ToArray()));
            return true;
        }
        #endregion


        #region Private methods
        private void CancelReviewForever()
        {
            SaveManagerAdditions.SetShouldNeverOfferReview(true);
        }

        private void OnNeverClick()
        {
            CancelReviewForever();
            CloseView();
            BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Never);
        }

        private void OnLaterClick()
        {
            // Later only marks this level as offered. Unlike Never and Sure, it does not set the
            // never-offer flag.
            SaveManagerAdditions.SetOfferedReviewInLevel(mLevelPlayed, true);
            CloseView();
            BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Later);
        }

        private void OnYesClick()
        {
            ReviewManager.OpenIntent();
            
            // Choosing to review drops every queued ShowInterstitialMessage from the map message
            // central before the popup closes.
            MapMessageCentral.Instance.Remove(message => message is ShowInterstitialMessage);
            CancelReviewForever();
            CloseView();
            BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues.Sure);
        }

        private void CloseView()
        {
            LayerManager.Instance.RemoveLayer(mPopup);
        }

        /// <summary>
        /// Passed to the popup datapack as its close callback. This is the only place in the class
        /// that calls the stored hang-up action.
        /// </summary>
        private void OnCloseView()
        {
            mHangUpAction();
        }

        private void BroadcastOfferedReviewEvent(OfferedReviewOnLevel.ReviewChoiceValues reviewChoice)
        {
            AnalyticsController.LogEventWithParameters(new OfferedReviewOnLevel(mLevelPlayed, reviewChoice));
        }
        #endregion
    }
}
