/*
 * Durable good that unlocks the map elements tied to a level constraint and updates map messages
 * after purchase. OnBuy always logs the unlock with the constraint and the currency. During
 * gameplay it flags a pending unlock advice for non-Diamonds purchases, drops advertisements for
 * the chapter just unlocked, and tells end-game congratulations to focus on the next available
 * flag.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Messaging;
using peldador.NewToyWars;
using peldador.NewToyWars.Attributes;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using peldador.NewToyWars.Map;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public class UnlockCampaignGood : BaseDurableGood, IOnBuyListener
    {
        #region Publics inspector fields

        [LevelConstraint]
        [SerializeField]
        private LevelIdentification _groupConstraintToUnlock;

        #endregion

        #region Overrides

        protected override void InternalDoEffect()
        {
            MapUnlocker.UnlockAssociatedMapElementsWithConstraint(_groupConstraintToUnlock);
        }

        public override string GetSpecificIdentification()
        {
            // The concatenation uses the constraint's ToString, so two goods differ only if their
            // constraints print differently.
            return GetType().Name + _groupConstraintToUnlock;
        }

        #endregion
        
        #region IOnBuyListener Implementations

        public void OnBuy(string currency)
        {
            AnalyticsController.LogEventWithParameters(new UnlockedCampaign(_groupConstraintToUnlock, currency));

            if (LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName))
            {
                if (currency == null || !currency.GetCurrency().Equals(TypeOfCurrencies.Diamonds))
                {
                    UnlockAdvisor.IsPending = true;
                }

                // Removes only AdvertiseChapterMessage entries whose constraint equals the one
                // unlocked; for any other message the predicate returns false and the message
                // stays.
                MapMessageCentral.Instance.Remove(
                    baseMessage =>
                    {
                        var message = baseMessage as AdvertiseChapterMessage;

                        if (message != null)
                        {
                            return message.LevelConstraint.Equals(_groupConstraintToUnlock);
                        }

                        return false;
                    });

                // Every queued CongratulateEndGameMessage is updated, not just one; the cast
                // relies on Get returning only messages that pass its predicate.
                MapMessageCentral
                    .Instance.Get(baseMessage => baseMessage is CongratulateEndGameMessage)
                    .ForEach(
                        baseMessage =>
                        {
                            var message = (CongratulateEndGameMessage)baseMessage;
                            message.FocusOnNextAvailableFlag = true;
                        }
                        );
            }
        }

        #endregion
    }
}
