/*
 * Durable good that makes one cannon skin available and reacts to its purchase. OnBuy queues a
 * skin-unlock report for the end of the level when the cannon is bought during gameplay with
 * anything but Diamonds, and logs an analytics event when it is bought with Diamonds.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Attributes;
using peldador.MedievalToyWars.Messaging;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Messaging;
using UnityEngine;

namespace peldador.MedievalToyWars.Finance.Shopping.Durables
{
    public class CannonUnlockGood : BaseDurableGood, IOnBuyListener
    {
        #region Publics inspector fields

        [SerializeField]
        [CannonAlias]
        private string _cannonAlias;

        #endregion

        #region Get / Set

        [HideInInspector]
        public string CannonAlias
        {
            get { return _cannonAlias; }
        }

        #endregion

        #region Overrides

        protected override void InternalDoEffect()
        {
            SkinCentral.SetIsCannonAvailable(CannonAlias, true);
        }

        public override string GetSpecificIdentification()
        {
            // The cannon alias serves as the good's identification.
            return CannonAlias;
        }

        #endregion

        #region IOnBuyListener Implementations

        public void OnBuy(string currency)
        {
            if (LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName))
            {
                // A null currency counts as non-Diamonds and short-circuits before any parsing.
                if (currency == null || !currency.GetCurrency().Equals(TypeOfCurrencies.Diamonds))
                {
                    LevelEndedMessageCentral.Instance.Add(new ReportSkinUnlockMessage<CannonStoreItem>(CannonAlias));
                }
            }

            // This check compares the raw string with the enum name rather than parsing it, and
            // runs whether or not a level is being played; a null currency logs nothing.
            if (currency == TypeOfCurrencies.Diamonds.ToString())
            {
                AnalyticsController.LogEventWithParameters(new PurchasedHatOrCannon(CannonAlias));
            }
        }
        #endregion
    }
}
