namespace Assets.Scripts.Items
{
    /// <summary>
    /// A hard-currency pack, sold for real money through the app store.
    /// </summary>
    public class HCItem : BaseItem
    {
        /// <summary>The coins the pack's catalog entry bundles.</summary>
        public int Coins;

        private bool priceLoaded;

        public bool PriceLoaded
        {
            get { return priceLoaded; }
            set
            {
                priceLoaded = value;
                NotifyProperty("PriceLoaded", value);
            }
        }
    }
}
