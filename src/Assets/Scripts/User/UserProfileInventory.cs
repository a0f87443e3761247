using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Items;
using Foundation.Databinding;
using PlayFab.ClientModels;

namespace Assets.Scripts.User
{
    /// <summary>
    /// The player's coins and energy and the item instances the player owns. A coin change is notified as
    /// "Coins" (the balance) and "CoinsChange" (the difference).
    /// </summary>
    public class UserProfileInventory : ObservableObject
    {
        private int coins;
        private int energy;

        public bool EnergyActive;
        public List<ItemInstance> Items = new List<ItemInstance>();

        public int Coins
        {
            get { return coins; }
            set
            {
                var change = value - coins;
                coins = value;
                NotifyProperty("Coins", value);
                NotifyProperty("CoinsChange", change);
            }
        }

        public int Energy
        {
            get { return energy; }
            set
            {
                energy = value;
                NotifyProperty("Energy", value);
            }
        }

        /// <summary>
        /// Marks the item owned; a bought item also costs its coin price and is recorded as bought. A coin pack brings
        /// the coins its catalog entry bundles.
        /// </summary>
        public void AddItem(BaseItem item, ItemInstance instance, bool bought)
        {
            item.Owned = true;
            if (!Items.Any(i => i.ItemInstanceId == instance.ItemInstanceId))
            {
                Items.Add(instance);
                NotifyProperty("Items", Items);
            }
            var pack = item as HCItem;
            if (pack != null)
            {
                Coins += pack.Coins;
            }
            if (bought)
            {
                Coins -= item.CoinPrice;
                AnalyticsManager.LogItemBought(item.ItemId, item.CoinPrice);
            }
        }
    }
}
