using System;
using Core.InitData;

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
                OnPromotionActivate(promotion);
            }
        }
    }
}
