using System;
using System.Linq;
using Assets.Scripts.Items;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Real-money purchases through the app store's billing, granted by the server's receipt check. Currency packs learn
/// their store prices once the catalog is in.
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
        AnalyticsManager.LogTransactionStart(item, VersionInfo.Platform);
        Billing.Purchase(item.ItemId, receipt =>
        {
            if (receipt == null)
            {
                onFail();
                return;
            }
            AnalyticsManager.LogTransaction(item.ItemId, Math.Round(item.RMPrice, 2), "USD", Guid.NewGuid().ToString("N"));
            // The server checks the store's receipt and grants the pack, which the game then adds.
            var request = new ValidateGooglePlayPurchaseRequest { ReceiptJson = receipt };
            PlayFabClientAPI.ValidateGooglePlayPurchase(request, result =>
            {
                ShopManager.AddItemInstances(result.Fulfillments.SelectMany(f => f.FulfilledItems), false);
                onSuccess();
            }, error =>
            {
                PlayFabCalls.OnPlayFabCallbackError(error);
                onFail();
            });
        });
    }
}
