/*
 * Builds the shop's item catalog from PlayFab after an online login, or from a copy cached in
 * PlayerPrefs on an offline login, and keeps every catalog item both in a list and in a dictionary
 * keyed by ItemId. The store's prices are loaded only once the catalog exists, because they are
 * applied to catalog items looked up by id. When the current user profile initializes, a coroutine
 * waits for the catalog, then marks the equipped items selected, sets trick ownership from the
 * player level and marks inventory items owned. The nested Transaction class runs purchases one at
 * a time through a shared static slot. Coupons are redeemed through PlayFab, with a fallback
 * request when the code is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Tools;
using Assets.Scripts.User;
using ZenleRix;
using Core.InitData;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;


/// <summary>
/// AddItemInstances reads this manager through the static instance member, so the scene's
/// ShopManager must have loaded its catalog before that method runs.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Catalog version sent with the catalog, store and coupon requests.
    /// </summary>
    public const string currentCatalog = "Development";
    /// <summary>
    /// Store id for the basic store request, and the label given to prices when InitStoreItem is
    /// not told the item is from the promo store.
    /// </summary>
    const string currentStore = "basic";
    /// <summary>
    /// Label passed to AddPricesToItem instead of currentStore when isPromoStore is true.
    /// </summary>
    public string promoStore = "promo";

    /// <summary>
    /// Null until ResultCallback runs; WaitFrameFor polls the dictionary for exactly that reason.
    /// </summary>
    public List<BaseItem> AllItems;
    public Dictionary<string, BaseItem> AllItemsDictionary;
    public List<StoreItem> Store;
    /// <summary>
    /// Fired from ResultCallback before any store prices are applied.
    /// </summary>
    public InitEvent<ShopManager> OnCatalogDownloaded = new InitEvent<ShopManager>();
    public InitEvent<ShopManager> OnStoreDownloaded = new InitEvent<ShopManager>();
    private UserProfile settings;

    // UI STUFF
    private Action<bool, BaseItem> onRedeem;


    private void Start()
    {
        // Online and offline logins are the two ways a catalog gets built.
        LoginManager.instance.OnLoginSuccess += OnOnLoginSuccess;
        LoginManager.instance.OnOfflineLogin += OnOfflineLogin;

        UserProfileManager.instance.OnCurrentUserInitialize += InitSelect;

        // Console commands; "coupon" redeems a code with no result callback.
        DebugConsole.RegisterCommand("coupon", CommandCallback);
        DebugConsole.RegisterCommand("showallitems", ShowAllItems);
    }

    private object ShowAllItems(string[] args)
    {
        // Throws a NullReferenceException if run before a catalog has been loaded.
        foreach (var item in AllItems)
        {
            item.IsExclusive = false;
        }
        return "showed";
    }

    private object CommandCallback(string[] args)
    {
        // args[1] is taken as the coupon code; with fewer than two entries nothing is redeemed.
        if (args.Length < 2)
        {
            return "dawaj kod";
        }
        string coupon = args[1];
        UseCoupon(coupon);
        return "kod " + coupon;
    }

    private void OnOfflineLogin()
    {
        // The key is written by ResultCallback after a successful online load.
        var catalogData = PlayerPrefs.GetString(OfflineManager.DataSetKey.ShopCatalog.ToString());
        if (string.IsNullOrEmpty(catalogData))
        {
            return;
        }
        // The cached result takes the same path as an online one; ResultCallback then uses
        // OfflineManager.OfflineMode to choose between requesting the store and replaying the
        // cached store.
        ResultCallback(PlayFabSimpleJson.DeserializeObject<GetCatalogItemsResult>(catalogData));
    }

    void OnOnLoginSuccess()
    {
        var req = new GetCatalogItemsRequest
        {
            CatalogVersion = currentCatalog
        };

        // On error no catalog is built and OnCatalogDownloaded does not fire.
        PlayFabClientAPI.GetCatalogItems(req, ResultCallback, PlayFabCalls.OnPlayFabCallbackError);
    }

    private void ResultCallback(GetCatalogItemsResult result)
    {
        // Each CatalogItem becomes a BaseItem through the factory, replacing any earlier list.
        AllItems = result.Catalog.Select(BaseItem.ItemFactory.CreateItem).ToList();
        // ToDictionary throws on a duplicate ItemId, so catalog ids must be unique.
        AllItemsDictionary = AllItems.ToDictionary(s => s.ItemId);

        // Listeners run before prices exist; purchase state comes later from StoreResultCallback.
        OnCatalogDownloaded.FireEvents(this);

        if (!OfflineManager.OfflineMode)
        {

            var reqStore = new GetStoreItemsRequest()
            {
                CatalogVersion = currentCatalog,
                StoreId = currentStore
            };
            PlayFabClientAPI.GetStoreItems(reqStore, StoreResultCallback, PlayFabCalls.OnPlayFabCallbackError);
            // The catalog is cached only after a successful online load, so an offline start
            // replays the last online catalog. If nothing was ever cached, OnOfflineLogin
            // leaves the shop without a catalog.
            PlayerPrefs.SetString(OfflineManager.DataSetKey.ShopCatalog.ToString(), PlayFabSimpleJson.SerializeObject(result));
        }
        else
        {
            var store = PlayerPrefs.GetString(OfflineManager.DataSetKey.BasicStore.ToString());
            // GetString returns an empty string for a missing key: with no store cached, none is replayed.
            if (!string.IsNullOrEmpty(store))
            {
                // A replayed store goes through StoreResultCallback, which does not write the
                // cache again while offline.
                StoreResultCallback(PlayFabSimpleJson.DeserializeObject<GetStoreItemsResult>(store));
            }
        }
    }

    #region user profile


    void InitSelect(UserProfile profile)
    {
        // A coroutine is used because the profile can arrive before the catalog does.
        StartCoroutine(WaitFrameFor(profile));
    }
    IEnumerator<int> WaitFrameFor(UserProfile profile)
    {
        // A Unity coroutine that yields an ordinary value such as 0 resumes on the next frame, so
        // this polls once per frame.
        while (AllItemsDictionary == null)
        {

            yield return (0);
        }
        var settings = profile.Settings;
        // Each lookup throws KeyNotFoundException if a saved id is not in the catalog, which ends
        // the coroutine before any ownership is marked.
        AllItemsDictionary[settings.Shoes].Selected = true;
        AllItemsDictionary[settings.Shirt].Selected = true;
        AllItemsDictionary[settings.Shorts].Selected = true;
        AllItemsDictionary[settings.Socks].Selected = true;
        AllItemsDictionary[settings.Hat].Selected = true;
        AllItemsDictionary[settings.Ball].Selected = true;
        AllItemsDictionary[settings.Location].Selected = true;
        // Once catalog and player are both in, tricks follow the level, then the player's inventory (bought tricks
        // included) is owned.
        UnlockTricks();
        foreach (var instance in profile.Inventory.Items)
        {
            // Every inventory ItemId must exist in the catalog, or the indexer throws.
            AllItemsDictionary[instance.ItemId].Owned = true;
        }
    }

    /// <summary>
    /// Trick ownership follows the player level; bought tricks are marked owned from the inventory
    /// after this. A trick with no entry in tricksData keeps whatever Owned value it already had.
    /// </summary>
    public void UnlockTricks()
    {
        // Cost is catalog size times the length of tricksData, since each trick scans the whole
        // list.
        foreach (var item in AllItemsDictionary.Values)
        {
            if (item.ItemClass == ItemClass.Trick)
            {
                foreach (var trick in InitDataManager.instance.initData.tricksData)
                {
                    if (trick.Id== item.ItemId)
                    {
                        // Example: at level 5 a trick with level 5 becomes owned, while at level 4
                        // it is set not owned even if it was owned before.
                        if (UserProfileManager.instance.CurrentUser.Data.Level >= trick.level)
                        {
                            item.Owned = true;
                        }
                        else
                        {
                            item.Owned = false;
                        }
                        // Only the first tricksData entry with a matching Id is used.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: with shirt A equipped, selecting shirt B sets A.Selected false, writes B's id into
    /// settings.Shirt and sets B.Selected true. Ownership is not checked here.
    /// </summary>
    public void SelectItem(BaseItem item)
    {
        var settings = UserProfileManager.instance.CurrentUser.Settings;
        switch (item.ItemClass)
        {
            case ItemClass.Shoes:
                AllItemsDictionary[settings.Shoes].Selected = false;
                settings.Shoes = item.ItemId;
                break;
            case ItemClass.Shirt:
                AllItemsDictionary[settings.Shirt].Selected = false;
                settings.Shirt = item.ItemId;
                break;
            case ItemClass.Shorts:
                AllItemsDictionary[settings.Shorts].Selected = false;
                settings.Shorts = item.ItemId;
                break;
            case ItemClass.Socks:
                AllItemsDictionary[settings.Socks].Selected = false;
                settings.Socks = item.ItemId;
                break;
            case ItemClass.Hat:
                AllItemsDictionary[settings.Hat].Selected = false;
                settings.Hat = item.ItemId;
                break;
            case ItemClass.Ball:
                AllItemsDictionary[settings.Ball].Selected = false;
                settings.Ball = item.ItemId;
                break;
            case ItemClass.Location:
                AllItemsDictionary[settings.Location].Selected = false;
                settings.Location = item.ItemId;
                break;
            default:
                // Other classes are logged, and nothing is deselected or selected.
                Debug.Log(item.ItemClass + " not possible to change!");
                return;
        }
        AllItemsDictionary[item.ItemId].Selected = true;
    }




    #endregion


    #region Store items



    /// <summary>
    /// One purchase attempt: Buy picks a route by item kind, and each route ends in FireSuccess or
    /// FireFail, which call onSuccess or onFail and then onEnd.
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// Static, so every Transaction shares this single slot for the purchase in progress.
        /// </summary>
        public static Transaction currentTransaction;
        public Action<Transaction> onSuccess;
        public Action<Transaction> onFail;
        public Action<Transaction> onEnd;

        public BaseItem Item {get; private set;}
        public bool Succeeded { get; private set; }

        public void Buy(BaseItem item)
        {
            // A second Buy while one is pending fails at once; the pending purchase keeps the slot
            // because FireFail only clears it for its owner.
            if (currentTransaction != null)
            {
                Debug.LogError("Is in middle of Transaction");
                FireFail();
                return;
            }
            currentTransaction = this;
            
            // Offline, the purchase fails after claiming the slot, which FireFail then releases,
            // and the offline window is shown.
            if (OfflineManager.OfflineMode)
            {
                FireFail();
                OfflineManager.ShowOfflineWindow(false);
                return;
            }
            if (item.ItemClass == ItemClass.Trick)
            {
                // A result Status of 0 counts as success on both trick routes; any other value
                // fails.
                if (item is AllTricksItem)
                {
                    var buyAll = new PlayFabBuyAllTricks(item.CoinPrice);
                    buyAll.Call((result) =>
                    {
                        if (result.Status == 0)
                        {
                            FireSuccess();
                        }
                        else
                        {
                            FireFail();
                        }
                    });
                }
                else
                {
                    var buy = new PlayFabBuyTrick(item.ItemId);
                    buy.Call((result) =>
                    {
                        if (result.Status == 0)
                        {
                            FireSuccess();
                        }
                        else
                        {
                            FireFail();
                        }
                    });
                }
                
            }
            else if (item.CanBePurchasedWithCoins)
            {
                // Item is recorded for coin purchases, so listeners on this route can read it.
                Item = item;
                PurchaseItemRequest cashItemRequest = new PurchaseItemRequest();
                cashItemRequest.CatalogVersion = item.CatalogVersion;
                cashItemRequest.StoreId = item.StoreId;
                cashItemRequest.Price = item.CoinPrice;
                cashItemRequest.VirtualCurrency = "cc";
                cashItemRequest.ItemId = item.ItemId;
                // The request takes the item's catalog version, store id and coin price; results
                // go to ResultCallback and errors go to ErrorCallback.
                PlayFabClientAPI.PurchaseItem(cashItemRequest, ResultCallback, ErrorCallback);
            }
            else if (item.CanBePurchasedWithRM)
            {
                // For real-money purchases, PurchaseManager reports back straight to FireSuccess
                // or FireFail.
                PurchaseManager.instance.PurchaseProduct(item, FireSuccess, FireFail);
            }
            else
            {
                Debug.LogError("Item can not be bought");
                FireFail();
            }
        }

        private void ErrorCallback(PlayFabError error)
        {
            Debug.LogError(error.Error);
            // An unavailable service shows the offline window, and the purchase still fails.
            if (error.Error == PlayFabErrorCode.DownstreamServiceUnavailable)
            {
                OfflineManager.ShowOfflineWindow(false);
            }
            
            FireFail();
        }

        private void FireFail()
        {
            // The slot is freed only by its owner, so a rejected duplicate cannot release another
            // purchase.
            if (currentTransaction == this)
            {
                currentTransaction = null;
            }            
            if (onFail != null)
            {
                onFail(this);
            }
            if (onEnd != null)
            {
                onEnd(this);
            }
        }

        private void FireSuccess()
        {
            // Unlike FireFail, this clears the slot without checking which transaction owns it.
            currentTransaction = null;
            if (onSuccess != null)
            {
                onSuccess(this);
            }
            if (onEnd != null)
            {
                onEnd(this);
            }
            // The sound plays after the success and end callbacks have run.
            SoundManager.instance.PlayBuy();
        }

        private void ResultCallback(PurchaseItemResult result)
        {
            // Succeeded is set only on this coin route.
            Succeeded = true;
            string bundleString = ItemClass.Bundle.ToString();
            // Example: for granted items [bundle X, hat, shoes], X is added with bought true and
            // the hat and shoes with bought false. Only the first bundle is treated this way; any
            // others go in with the contents.
            ItemInstance bundle = result.Items.FirstOrDefault(s => s.ItemClass == bundleString);
            if (bundle != null)
            {
                var bundles = new List<ItemInstance>()
                {
                    bundle
                };

                AddItemInstances(bundles, true);
                AddItemInstances(result.Items.Where(s => s.ItemClass != bundleString), false);
            }
            else
            {
                // With no bundle, every granted item is added with the default bought value of
                // true.
                AddItemInstances(result.Items);
            }
            FireSuccess();

            KickAnimContext animCtx = GameController.instance.DefaultKickAnimController;
            // The shop animation is triggered only when exactly one item was granted, and only for
            // a hat, shoes, shirt or shorts.
            if (result.Items.Count < 2 && result.Items.Count > 0)
            {
                string itemClass = result.Items[0].ItemClass;
                if (itemClass == ItemClass.Hat.ToString())
                {
                    animCtx.SetShopTrigger(KickAnimContext.ShopTriggers.shop_cap);
                }
                else
                if (itemClass == ItemClass.Shoes.ToString())
                {
                    animCtx.SetShopTrigger(KickAnimContext.ShopTriggers.shop_shoes);
                }
                else
                if (itemClass == ItemClass.Shirt.ToString())
                {
                    animCtx.SetShopTrigger(KickAnimContext.ShopTriggers.shop_shirt);
                }
                else
                if (itemClass == ItemClass.Shorts.ToString())
                {
                    animCtx.SetShopTrigger(KickAnimContext.ShopTriggers.shop_shorts);
                }

            }
        }
    }


    private void StoreResultCallback(GetStoreItemsResult result)
    {
        Store = result.Store;
        if (!OfflineManager.OfflineMode)
        {
            // Caching happens only online, so an offline replay never overwrites the cache.
            PlayerPrefs.SetString(OfflineManager.DataSetKey.BasicStore.ToString(), PlayFabSimpleJson.SerializeObject(result));
        }
        foreach (var item in result.Store)
        {
            // Prices go on before OnStoreDownloaded fires, so its listeners see priced items.
            InitStoreItem(item);
        }
        if (OnStoreDownloaded != null)
        {
            OnStoreDownloaded.FireEvents(this);
        }
        foreach (var item in AllItems)
        {
            // Notification flags are refreshed after prices are set, for every catalog item and
            // not only store items.
            item.UpdateShouldBeNotified();
        }
    }

    public void InitStoreItem(StoreItem item, bool isPromoStore = false)
    {
        BaseItem baseItem;
        if (AllItemsDictionary.TryGetValue(item.ItemId, out baseItem))
        {
            BaseItem.ItemFactory.AddPricesToItem(baseItem, item.VirtualCurrencyPrices, isPromoStore ? promoStore : currentStore);
            // Example: a shirt with a coin price of 0 becomes owned; a bundle or trick priced at 0
            // does not, and tricks keep the ownership UnlockTricks gave them.
            if (baseItem.CanBePurchasedWithCoins && baseItem.ItemClass != ItemClass.Bundle && baseItem.CoinPrice == 0 && baseItem.ItemClass != ItemClass.Trick)
            {
                baseItem.Owned = true;
            }
        }
        else
        {
            // The unknown item is skipped and the other items are still processed; the message
            // names currentStore even for promo items.
            Debug.LogWarning(string.Format("Item {0} is in store {1} but not in catalog {2}", item.ItemId, currentStore, currentCatalog));
        }
    }

    private string lastCoupon;
    public void UseCoupon(string coupon, Action<bool, BaseItem> onRedeem = null)
    {
        // Only the latest callback is kept, and in offline mode no request is made, so the
        // callback is never invoked.
        this.onRedeem = onRedeem;
        lastCoupon = coupon;
        if (!OfflineManager.OfflineMode)
        {
            var couponRequest = new RedeemCouponRequest()
            {
                CatalogVersion = currentCatalog,
                CouponCode = coupon
            };
            PlayFabClientAPI.RedeemCoupon(couponRequest, OnRedeemCouponCallback, OnRedeemCouponFail);
        }
    }
    private void OnRedeemCouponFail(PlayFabError error)
    {
        if (error.Error == PlayFabErrorCode.CouponCodeNotFound)
        {
            // An unknown code is retried with a separate request built from the stored lastCoupon,
            // and that request answers through OnResponseAction.
            new PlayFabReedemCouponRequest(lastCoupon).Call(OnResponseAction);
        }
        else
        {
            PlayFabCalls.OnPlayFabCallbackError(error);
            if (onRedeem != null)
            {
                onRedeem(false, null);
                // The callback is cleared after it runs, so each redemption reports at most once.
                onRedeem = null;
            }
        }
    }

    private void OnResponseAction(PlayFabReedemCouponRequest.CouponResponse couponResponse)
    {
        if (couponResponse.status == PlayFabReedemCouponRequest.CouponResponseStatus.Success)
        {
            // Coupon items are added as not bought.
            var result = AddItemInstances(couponResponse.items, false);

            if (onRedeem != null)
            {
                onRedeem(true, result.FirstOrDefault());
                onRedeem = null;
            }
        }
        else
        {
            if (onRedeem != null)
            {
                onRedeem(false, null);
                onRedeem = null;
            }
        }
    }

    private void OnRedeemCouponCallback(RedeemCouponResult result)
    {
        var items = AddItemInstances(result.GrantedItems, false);

        if (onRedeem != null)
        {
            // The first granted item is passed to the callback, or null if nothing was granted.
            onRedeem(true, items.FirstOrDefault());
            onRedeem = null;
        }        
    }

    #endregion

    public void GetDailyItems()
    {
    }

    /// <summary>
    /// Maps each granted instance to its catalog item, adds it to the current user's inventory and
    /// returns the catalog items in input order. An id missing from the catalog throws.
    /// </summary>
    public static List<BaseItem> AddItemInstances(IEnumerable<ItemInstance> list, bool bought = true)
    {
        var result = new List<BaseItem>();
        foreach (var itemInst in list)
        {
            var item = instance.AllItemsDictionary[itemInst.ItemId];
            result.Add(item);
            UserProfileManager.instance.CurrentUser.Inventory.AddItem(item, itemInst, bought);
        }
        return result;
    }



    public BoosterItem GetBooster(BoosterType type)
    {
        // Returns null when no booster has the requested type; the cast throws if a Booster-class
        // item is not a BoosterItem.
        return AllItems
            .FindAll(item => item.ItemClass == ItemClass.Booster)
            .ConvertAll(item => (BoosterItem)item)
            .Find(item => item.Type == type);
    }

    public List<BoosterItem> GetBoosters()
    {
        // A new list is built on every call, in catalog order.
        return AllItems
            .FindAll(item => item.ItemClass == ItemClass.Booster)
            .ConvertAll(item => (BoosterItem)item);
    }
}
