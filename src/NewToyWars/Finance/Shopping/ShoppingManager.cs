/*
 * Static shop front over ShopItemsDatabase: packages are looked up by alias, prices are chosen for
 * the running platform, and goods are applied. Buy charges the first price in the requested
 * currency, raises OnBuyAndBeforeUse, then applies the goods; Use by alias applies them without
 * charging and raises OnUseShopPackage. Durable goods are skipped once recorded as bought and are
 * marked bought before their effect runs.
 */
using peldador.NewToyWars.Databases;
using peldador.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.NewToyWars.Finance.Shopping
{
    public static class ShoppingManager
    {
        static ShoppingManager()
        {
            // Runs before the first use of this class and needs at least one available currency,
            // since it reads index 0.
            Price.DefaultCurrencyAlias = peldador.NewToyWars.Databases.CurrenciesDatabase.Instance.Entries.AvailableCurrencies[0].Alias;
        }

        public delegate void BuyHandler(string alias, string currency);
        public delegate void UseShopPackageHandler(string alias, ShopPackage shopPackage);

        public static event UseShopPackageHandler OnUseShopPackage;
        public static event BuyHandler OnBuyAndBeforeUse;

        public static IEnumerable<string> GetShopPackages()
        {
            return ShopItemsDatabase.Instance.Entries.GetPackages();
        }

        public static bool CanBuy(string alias, string currency)
        {
            return CanBuy(GetShopPackage(alias), currency);
        }

        public static bool IsDurableGoodBuyed(DurableGood durableGood)
        {
            return SaveManager.IsDurableGoodBuyed(durableGood);
        }

        /// <summary>
        /// True when the package has a local price in the currency, the first one as Buy charges,
        /// and the balance covers it.
        /// </summary>
        private static bool CanBuy(ShopPackage shopPackage, string currency)
        {
            // Prices come from GetLocalPrices, so a platform-specific set hides the general
            // prices.
            Price[] prices = GetLocalPrices(shopPackage);

            if (prices != null)
            {
                foreach (Price price in prices)
                {
                    if (price.CurrencyAlias.Equals(currency))
                    {
                        return CurrencyManager.Instance.GetValue(currency) >= price.Amount;
                    }
                }
            }

            return false;
        }

        public static void Buy(string alias, string currency, bool onlyDurable = false)
        {
            ShopPackage shopPackage = GetShopPackage(alias);
            Price[] prices = GetLocalPrices(shopPackage);

            if (prices != null)
            {
                foreach (Price price in prices)
                {
                    if (price.CurrencyAlias.Equals(currency))
                    {
                        // Only the first price in the currency is charged; with no such price
                        // nothing is charged but the goods are still applied.
                        CurrencyManager.Instance.RemoveValue(price.CurrencyAlias, price.Amount);
                        break;
                    }
                }
            }

            if (OnBuyAndBeforeUse != null)
            {
                OnBuyAndBeforeUse(alias, currency);
            }

            // Buy applies the goods through the private Use, so OnUseShopPackage is not raised on
            // a purchase.
            Use(shopPackage, currency, onlyDurable);
        }

        public static void Use(string alias, bool onlyDurable = false)
        {
            ShopPackage shopPackage = GetShopPackage(alias);
            // No currency is known here, so listeners' OnBuy receive null.
            Use(shopPackage, null, onlyDurable);

            if (OnUseShopPackage != null)
            {
                OnUseShopPackage(alias, shopPackage);
            }
        }

        private static void Use(ShopPackage shopPackage, string currency, bool onlyDurable)
        {
            BuyableGood[] buyableGoods = GetBuyableGoods(shopPackage);

            foreach (BuyableGood buyableGood in buyableGoods)
            {
                // With onlyDurable set, non-durable goods are skipped.
                if (!onlyDurable || buyableGood is DurableGood)
                {
                    if (buyableGood is DurableGood)
                    {
                        DurableGood durableGood = (DurableGood)buyableGood;
                        // An already bought durable good is skipped entirely: no OnBuy and no
                        // effect.
                        if (IsDurableGoodBuyed(durableGood)) continue;
                        // Marked bought before OnBuy and DoEffect run.
                        SaveManager.SetDurableGoodBuyed(durableGood, true);
                    }

                    if (buyableGood is IOnBuyListener)
                    {
                        ((IOnBuyListener)buyableGood).OnBuy(currency);
                    }

                    buyableGood.DoEffect();
                }
            }
        }

        private static ShopPackage GetShopPackage(string alias)
        {
            ShopPackage shopPackage = ShopItemsDatabase.Instance.Entries.GetPackage(alias);
            return shopPackage;
        }

        public static BuyableGood[] GetBuyableGoods(string alias)
        {
            ShopPackage shopPackage = GetShopPackage(alias);
            return GetBuyableGoods(shopPackage);
        }

        /// <summary>
        /// First gives null when no good matches, and so does this method.
        /// </summary>
        public static TBuyableGood SearchBuyableGood<TBuyableGood>(string alias) where TBuyableGood : BuyableGood
        {
            BuyableGood[] buyableGoods = GetBuyableGoods(alias);
            BuyableGood buyableGood = buyableGoods.First(buyableGoodt => buyableGoodt is TBuyableGood);

            if (buyableGood != null)
            {
                return (TBuyableGood)buyableGood;
            }

            return null;
        }

        private static BuyableGood[] GetBuyableGoods(ShopPackage shopPackage)
        {
            return shopPackage.BuyableGoods;
        }

        public static Price[] GetLocalPrices(string alias)
        {
            ShopPackage shopPackage = GetShopPackage(alias);
            return GetLocalPrices(shopPackage);
        }

        private static Price[] GetLocalPrices(ShopPackage shopPackage)
        {
            Price[] localPrices = null;
            RuntimePlatform runtimePlatform = Application.platform;
            bool foundPlace = false;

            // The first platform set that lists the running platform wins; foundPlace stays true
            // even if that set's Prices is null, so the general prices are used only when no set
            // matches.
            if (shopPackage.HasPlatformLocalPrices)
            {
                foreach (PlatformPrice platformPrice in shopPackage.PlatformLocalPrices)
                {
                    if (platformPrice.ContainsPlatform(runtimePlatform))
                    {
                        localPrices = platformPrice.Prices;
                        foundPlace = true;
                        break;
                    }
                }
            }

            if (!foundPlace)
            {
                localPrices = shopPackage.LocalPrices;
            }

            return localPrices;
        }
    }
}
