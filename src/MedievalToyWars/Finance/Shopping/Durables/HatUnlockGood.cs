/*
 * Durable good that makes one hat skin available and reacts to its purchase. During gameplay, a
 * purchase with any currency but Diamonds queues a hat-unlock report for the end of the level; a
 * purchase with Diamonds is logged to analytics in any scene.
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
    public class HatUnlockGood : BaseDurableGood, IOnBuyListener
    {
        #region Publics inspector fields

        [HatAlias]
        [SerializeField]
        private string _hatAlias;

        #endregion

        #region Get / Set

        [HideInInspector]
        public string HatAlias
        {
            get { return _hatAlias; }
        }

        #endregion

        #region Overrides

        protected override void InternalDoEffect()
        {
            SkinCentral.SetIsHatAvailable(HatAlias, true);
        }

        public override string GetSpecificIdentification()
        {
            // Returns the field behind HatAlias, so the hat alias is the identification.
            return _hatAlias;
        }

        #endregion

        #region IOnBuyListener Implementations

        public void OnBuy(string currency)
        {
            if (LevelNameProcessor.IsGameplayLevel(Application.loadedLevelName))
            {
                // A null currency is treated as non-Diamonds; the null test also keeps GetCurrency
                // from being called on it.
                if (currency == null || !currency.GetCurrency().Equals(TypeOfCurrencies.Diamonds))
                {
                    LevelEndedMessageCentral.Instance.Add(new ReportSkinUnlockMessage<HatStoreItem>(HatAlias));
                }
            }

            // An exact match against the enum's name, so a null currency logs nothing.
            if (currency == TypeOfCurrencies.Diamonds.ToString())
            {
                AnalyticsController.LogEventWithParameters(new PurchasedHatOrCannon(HatAlias));
            }
        }
        #endregion
    }
}
