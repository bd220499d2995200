/*
 * Shows SkinUnlockView for one skin alias of the store item type given as the type argument, and
 * logs an UnlockedHatOrCannon event for how the player responded. Closing without visiting the
 * store logs and releases the hang-up at once. Opening the store defers both to the store's static
 * close event, and an equip of this same skin seen meanwhile is logged as equipped.
 */
using System;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Skins;
using peldador.MedievalToyWars.Store;
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Messaging;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Messaging
{
    public class ReportSkinUnlockMessage<TSkinStoreItem> : BaseMessage where TSkinStoreItem : SkinStoreItem
    {
        #region Properties

        private Action mDropHangUpAction;
        private string mSkinAlias;
        /// <summary>
        /// Set when the matching skin was equipped, so the store-close handler does not log a
        /// second event.
        /// </summary>
        private bool mOpenedStoreAndEquippedSkin;

        #endregion

        #region Constructors

        public ReportSkinUnlockMessage(string skinAlias)
        {
            mSkinAlias = skinAlias;
            mOpenedStoreAndEquippedSkin = false;
        }

        #endregion

        #region BaseMessage Methods

        public override bool Deliver(Action dropHangUpAction)
        {
            mDropHangUpAction = dropHangUpAction;

            SkinUnlockView skinUnlockView = ViewLoader.Instance.LoadView(ViewsNames.SkinUnlockView).GetComponent<SkinUnlockView>();
            skinUnlockView.OnClose += SkinUnlockViewOnClose;
            skinUnlockView.OnStoreOpened += SkinUnlockViewOnStoreOpened;

            var datapack = new SkinUnlockDatapack(this.mSkinAlias, typeof(TSkinStoreItem));
            LayerManager.Instance.AddLayerOnTop(skinUnlockView.gameObject, true, datapack);
            return true;
        }

        private void SkinUnlockViewOnStoreOpened(SkinUnlockView skinUnlockView, StoreView storeView)
        {
            // These are static events, so they stay subscribed until the store closes or, for the
            // equip event, the first equip arrives.
            StoreView.OnCloseStore += StoreViewOnCloseStore;
            SkinCentral.OnSkinEquip += OnSkinEquip;
        }

        private void OnSkinEquip(string skinAlias)
        {
            // Unsubscribed on the first equip of any skin, so only that first equip is checked
            // against this alias.
            SkinCentral.OnSkinEquip -= OnSkinEquip;

            if (skinAlias.Equals(mSkinAlias))
            {
                this.mOpenedStoreAndEquippedSkin = true;
                this.ReportUnlockedHatOrCannonEvent(wentToTheStore: true, equippedIt: true);
            }
        }

        private void StoreViewOnCloseStore()
        {
            StoreView.OnCloseStore -= StoreViewOnCloseStore;
            SkinCentral.OnSkinEquip -= OnSkinEquip;

            if (!this.mOpenedStoreAndEquippedSkin)
            {
                this.ReportUnlockedHatOrCannonEvent(wentToTheStore: true, equippedIt: false);
            }
            mDropHangUpAction();
        }
        private void SkinUnlockViewOnClose(SkinUnlockView skinUnlockView, bool wentToTheStore)
        {
            skinUnlockView.OnClose -= SkinUnlockViewOnClose;

            // When the player went to the store, logging and the hang-up wait for
            // StoreViewOnCloseStore.
            if (!wentToTheStore)
            {
                this.ReportUnlockedHatOrCannonEvent(wentToTheStore: false, equippedIt: null);
                mDropHangUpAction();
            }
        }

        private void ReportUnlockedHatOrCannonEvent(bool wentToTheStore, bool? equippedIt)
        {
            AnalyticsController.LogEventWithParameters(new MedievalToyWars.Analytics.Events.UnlockedHatOrCannon(wentToTheStore, equippedIt));
        }

        #endregion

    }
}
