using System;
using System.Linq;
using Assets.Scripts.Items;

/// <summary>
/// Real-money purchases through the app store's billing. Currency packs learn their store prices once the catalog is in.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>
{
    private void Start()
    {
        ShopManager.instance.OnCatalogDownloaded += LoadPrices;
    }

    private void LoadPrices(ShopManager shop)
    {
        var items = shop.AllItems.OfType<HCItem>().ToList();
        Billing.FetchPrices(items.Select(i => i.ItemId), prices =>
        {
            foreach (var item in items)
            {
                item.PriceLoaded = prices.ContainsKey(item.ItemId);
            }
        });
    }

    public void PurchaseProduct(BaseItem item, Action onSuccess, Action onFail)
    {
        AnalyticsManager.LogTransactionStart(item, VersionInfo.Platfrom);
        Billing.Purchase(item.ItemId, paid =>
        {
            if (!paid)
            {
                onFail();
                return;
            }
            AnalyticsManager.LogTransaction(item.ItemId, item.RMPrice, "USD", Guid.NewGuid().ToString("N"));
            onSuccess();
        });
    }
}
