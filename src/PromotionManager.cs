using System;
using System.Linq;
using Assets.Scripts.Managers;
using Core.InitData;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Activates each promotion of the init data whose item is in the catalog and whose time is still running.
/// </summary>
public class PromotionManager : Singleton<PromotionManager>
{
    public Action<PromotionConfig> OnPromotionActivate;

    private void Start()
    {
        ShopManager.instance.OnCatalogDownloaded += ActivatePromotions;
    }

    private void ActivatePromotions(ShopManager shop)
    {
        foreach (var promotion in InitDataManager.instance.initData.promotions)
        {
            if (shop.AllItemsDictionary.TryGetValue(promotion.ItemId, out promotion.Item) && promotion.End > DateTime.UtcNow && OnPromotionActivate != null)
            {
                LoadPromoPrice(shop, promotion.ItemId);
                OnPromotionActivate(promotion);
            }
        }
    }

    /// <summary>
    /// The promoted item takes its price from the promo store, once the basic store's prices are in.
    /// </summary>
    private void LoadPromoPrice(ShopManager shop, string itemId)
    {
        if (OfflineManager.OfflineMode)
        {
            return;
        }
        var request = new GetStoreItemsRequest { CatalogVersion = ShopManager.currentCatalog, StoreId = shop.promoStore };
        PlayFabClientAPI.GetStoreItems(request, result => shop.OnStoreDownloaded += loaded =>
        {
            foreach (var item in result.Store.Where(i => i.ItemId == itemId))
            {
                shop.InitStoreItem(item, true);
            }
        }, PlayFabCalls.OnPlayFabCallbackError);
    }
}
