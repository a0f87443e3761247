using System;
using System.Collections.Generic;
using Foundation.Databinding;
using PlayFab.ClientModels;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// A catalog item with its store prices and the player's state of it.
    /// </summary>
    public class BaseItem : ObservableObject
    {
        public string ItemId;
        public ItemClass ItemClass;
        public string CatalogVersion;
        public string StoreId;
        public string DisplayName;
        public int CoinPrice;
        public float RMPrice;
        public bool CanBePurchasedWithCoins;
        public bool CanBePurchasedWithRM;

        private bool owned;
        private bool selected;
        private bool isExclusive;
        private bool shouldBeNotified;

        public bool Owned
        {
            get { return owned; }
            set
            {
                owned = value;
                NotifyProperty("Owned", value);
            }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                NotifyProperty("Selected", value);
            }
        }

        public bool IsExclusive
        {
            get { return isExclusive; }
            set
            {
                isExclusive = value;
                NotifyProperty("IsExclusive", value);
            }
        }

        public bool ShouldBeNotified
        {
            get { return shouldBeNotified; }
        }

        /// <summary>
        /// The player is to be told of an item on sale for coins that the player does not own and can afford.
        /// </summary>
        public void UpdateShouldBeNotified()
        {
            var user = UserProfileManager.instance.CurrentUser;
            shouldBeNotified = !Owned && !IsExclusive && CanBePurchasedWithCoins && user != null && user.Inventory.Coins >= CoinPrice;
            NotifyProperty("ShouldBeNotified", shouldBeNotified);
        }

        public static class ItemFactory
        {
            /// <summary>
            /// Boosters take their type from the custom data, a trick bundle is the all-tricks item, currency packs are
            /// bought with real money and bring the coins they bundle; the rest are plain items. Items tagged "exclusive" are exclusive.
            /// </summary>
            public static BaseItem CreateItem(CatalogItem catalogItem)
            {
                var itemClass = (ItemClass)Enum.Parse(typeof(ItemClass), catalogItem.ItemClass);
                BaseItem item;
                if (itemClass == ItemClass.Booster)
                {
                    item = new BoosterItem { Type = (BoosterType)Enum.Parse(typeof(BoosterType), catalogItem.CustomData) };
                }
                else if (itemClass == ItemClass.Trick && catalogItem.Bundle != null)
                {
                    item = new AllTricksItem();
                }
                else if (itemClass == ItemClass.Currency)
                {
                    uint coins = 0;
                    if (catalogItem.Bundle != null && catalogItem.Bundle.BundledVirtualCurrencies != null)
                    {
                        catalogItem.Bundle.BundledVirtualCurrencies.TryGetValue("cc", out coins);
                    }
                    item = new HCItem { Coins = (int)coins };
                }
                else
                {
                    item = new BaseItem();
                }
                item.ItemId = catalogItem.ItemId;
                item.ItemClass = itemClass;
                item.CatalogVersion = catalogItem.CatalogVersion;
                item.DisplayName = catalogItem.DisplayName;
                item.IsExclusive = catalogItem.Tags != null && catalogItem.Tags.Contains("exclusive");
                return item;
            }

            /// <summary>
            /// Coins are the "cc" price; real money is the "RM" price in cents.
            /// </summary>
            public static void AddPricesToItem(BaseItem item, Dictionary<string, uint> prices, string storeId)
            {
                uint price;
                item.StoreId = storeId;
                item.CanBePurchasedWithCoins = prices.TryGetValue("cc", out price);
                item.CoinPrice = (int)price;
                item.CanBePurchasedWithRM = prices.TryGetValue("RM", out price);
                item.RMPrice = price / 100f;
            }
        }
    }
}
