namespace Assets.Scripts.Items
{
    /// <summary>
    /// A hard-currency pack, sold for real money through the app store.
    /// </summary>
    public class HCItem : BaseItem
    {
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
