/*
 * Check the shop after an online start and after offline ones: item types and prices, owned and
 * selected items, the notification and exclusive flags, and the cached catalog and store replayed
 * when the server can't be reached. The tests also cover the selection rules for locations and
 * tricks.
 */
using System.Linq;
using Assets.Scripts.Items;
using PlayFab;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    static BaseItem Item(string id) { return ShopManager.instance.AllItemsDictionary[id]; }

    [Fact]
    public void CatalogAndStoreGiveTypedPricedItems()
    {
        Start();
        Assert.IsType<BoosterItem>(Item("booster_focus"));
        Assert.Equal(BoosterType.Focus, ShopManager.instance.GetBooster(BoosterType.Focus).Type);
        Assert.Equal(2, ShopManager.instance.GetBoosters().Count);
        Assert.IsType<AllTricksItem>(Item("all_tricks"));
        Assert.IsType<BaseItem>(Item("hat_cap"));
        var pack = Assert.IsType<HCItem>(Item("coins_small"));
        // The small coin pack is sold for real money only, and its store price is already loaded
        // after start.
        Assert.True(pack.CanBePurchasedWithRM && !pack.CanBePurchasedWithCoins && pack.PriceLoaded);
        Assert.Equal(0.99f, pack.RMPrice);
        Assert.Equal(150, Item("shoes_pro").CoinPrice);
        Assert.True(Item("location_park").Owned);
        Assert.True(Item("shoes_basic").Owned);
        Assert.False(Item("hat_cap").Owned);
        Assert.True(Item("shoes_pro").ShouldBeNotified);
        Assert.False(Item("all_tricks").ShouldBeNotified);
        Assert.False(Item("ball_gold").ShouldBeNotified);
        var late = false;
        // A handler attached after the store has been downloaded is still called at once.
        ShopManager.instance.OnStoreDownloaded += shop => late = true;
        Assert.True(late);

        Assert.True(Item("ball_gold").IsExclusive);
        // The showallitems console command clears the exclusive flag.
        DebugConsole.Run("showallitems");
        Assert.False(Item("ball_gold").IsExclusive);
    }

    [Fact]
    public void OfflineStartReplaysTheCachedCatalogAndStore()
    {
        Start();
        Start(online: false);
        // None of the last three client calls may fetch the catalog again. The 22 items, their
        // prices, ownership and selection come from what the online start stored.
        Assert.DoesNotContain(PlayFabClientAPI.Calls.Skip(PlayFabClientAPI.Calls.Count - 3), c => c.StartsWith("GetCatalogItems"));
        Assert.Equal(22, ShopManager.instance.AllItems.Count);
        Assert.Equal(300, Item("ball_gold").CoinPrice);
        Assert.True(Item("location_park").Owned);
        Assert.True(Item("shirt_basic").Selected);

        // with no store kept the shop has no store; with no catalog kept it has no items; the player still comes in
        PlayerPrefs.SetString(Assets.Scripts.Managers.OfflineManager.DataSetKey.BasicStore.ToString(), "");
        Start(online: false);
        Assert.True(Item("shirt_basic").Selected);
        Assert.Null(ShopManager.instance.Store);
        PlayerPrefs.SetString(Assets.Scripts.Managers.OfflineManager.DataSetKey.ShopCatalog.ToString(), "");
        Start(online: false);
        Assert.Null(ShopManager.instance.AllItems);
        Assert.NotNull(Scene.MainMenu.Inventory);
    }

    [Fact]
    public void EquippedItemsAreSelectedAndSelectItemMovesTheMark()
    {
        Start();
        Assert.Equal(new[] { "shoes_basic", "shirt_basic", "shorts_basic", "socks_basic", "hat_basic", "ball_basic", "location_park" },
            ShopManager.instance.AllItems.Where(i => i.Selected).Select(i => i.ItemId));
        // Selecting a location moves the mark from the park to the stadium and writes it to the
        // settings. Selecting a trick leaves it unselected.
        ShopManager.instance.SelectItem(Item("location_stadium"));
        ShopManager.instance.SelectItem(Item("trick_neck"));
        Assert.False(Item("location_park").Selected);
        Assert.True(Item("location_stadium").Selected);
        Assert.False(Item("trick_neck").Selected);
        Assert.Equal("location_stadium", UserProfileManager.instance.CurrentUser.Settings.Location);
    }

    [Fact]
    public void TricksFollowThePlayersLevel()
    {
        Start();
        // At the shipped level of 3, two tricks are owned without buying, and the heel trick is
        // not.
        Assert.True(Item("trick_rainbow").Owned);
        Assert.True(Item("trick_neck").Owned);
        Assert.False(Item("trick_heel").Owned);
    }
}
