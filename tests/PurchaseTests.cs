/*
 * Exercise shop transactions: coin and real-money purchases, bundle and trick-pack grants, the
 * one-transaction rule, offline failure and coupon codes. Each buy runs through a helper that
 * records which callback fired. The checks read the coin balance, the ownership flags and the
 * analytics hits sent or still queued.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Items;
using UnityEngine;
using Xunit;

public class PurchaseTests : Play
{
    static BaseItem Item(string id) { return ShopManager.instance.AllItemsDictionary[id]; }
    static int Coins { get { return UserProfileManager.instance.CurrentUser.Inventory.Coins; } }

    static string Buy(string id)
    {
        // Stays pending if neither callback runs within the 0.1 seconds of frames after the buy.
        string outcome = "pending";
        var transaction = new ShopManager.Transaction { onSuccess = t => outcome = "bought", onFail = t => outcome = "failed" };
        transaction.Buy(Item(id));
        EngineLoop.Run(0.1f);
        return outcome;
    }

    /// <summary>
    /// Joins the sent and queued analytics hits, so a check passes whether or not a hit has gone
    /// out yet.
    /// </summary>
    static List<string> Hits { get { return AnalyticsManager.instance.GetComponent<GoogleAnalyticsV4>().Sent.Concat(AnalyticsManager.instance.GetComponent<GoogleAnalyticsV4>().Queued).ToList(); } }
    static List<string> Bought { get { return Hits.Where(h => h.Contains("ItemBought")).ToList(); } }

    [Fact]
    public void CoinPurchaseTakesCoinsOwnsItemAndPlaysTheShopPose()
    {
        Start();
        AudioSource.Played.Clear();
        Assert.Equal("bought", Buy("hat_cap"));
        Assert.True(Item("hat_cap").Owned);
        // The shipped balance of 500 less the 100-coin cap leaves 400, and the bought event
        // carries that price.
        Assert.Equal(400, Coins);
        Assert.Equal(new[] { "event category=Transaction_VC action=ItemBought label=hat_cap value=100" }, Bought);
        Assert.Equal("shop_cap", Scene.PlayerAnimator.Triggers.Last());
        Assert.Contains(AudioSource.Played, l => l.Contains("HUD_Buy"));
    }

    [Fact]
    public void BoughtTricksAreOwnedAndPaidForAtThisAndTheNextStarts()
    {
        // The server balance is raised to 1000 first. The heel trick takes 300, leaving 700, and
        // must still be owned and paid for at both an online and an offline restart.
        ServerData(data => data["Players"][0]["VirtualCurrency"]["cc"] = 1000);
        Start();
        Assert.Equal("bought", Buy("trick_heel"));
        Assert.Equal(700, Coins);
        Assert.True(Item("trick_heel").Owned);
        foreach (var online in new[] { true, false })
        {
            PlayFab.PlayFabClientAPI.server = null;
            Start(online);
            Assert.True(Item("trick_heel").Owned);
            Assert.Equal(700, Coins);
        }
        Start();
        // The all-tricks pack costs 600 of the 700, leaving 100, and also grants the neck trick.
        // The remaining 100 coins are then too few for the stadium.
        Assert.Equal("bought", Buy("all_tricks"));
        Assert.Equal(100, Coins);
        Assert.True(Item("trick_neck").Owned && Item("all_tricks").Owned);
        Assert.Equal("failed", Buy("location_stadium"));
    }

    [Fact]
    public void TooFewCoinsFailsAndFreesTheSlot()
    {
        Start();
        // From 500, the stadium leaves 100, under the 150 the pro shoes cost, so that buy fails
        // without charging. The 100-coin cap still goes through, which shows the failed
        // transaction no longer holds the slot.
        Assert.Equal("bought", Buy("location_stadium"));
        Assert.Equal("failed", Buy("shoes_pro"));
        Assert.False(Item("shoes_pro").Owned);
        Assert.Equal(100, Coins);
        Assert.Equal("bought", Buy("hat_cap"));
    }

    [Fact]
    public void OneTransactionAtATime()
    {
        Start();
        var first = new ShopManager.Transaction();
        var second = new ShopManager.Transaction();
        var failed = false;
        second.onFail = t => failed = true;
        first.Buy(Item("hat_cap"));
        // The second buy fails at once while the first is in flight. The first finishes at the
        // next frame and clears the current transaction.
        second.Buy(Item("shoes_pro"));
        Assert.True(failed);
        EngineLoop.Step();
        Assert.True(first.Succeeded);
        Assert.Null(ShopManager.Transaction.currentTransaction);
    }

    [Fact]
    public void APromotedBundleCostsItsPromoPriceAndCountsOnlyTheBundleAsBought()
    {
        Start();
        // The promo price is 150: 500 falls to 350, both bundled items become owned, and only the
        // bundle itself is logged.
        Assert.Equal("bought", Buy("bundle_starter"));
        Assert.Equal(350, Coins);
        Assert.True(Item("shoes_pro").Owned && Item("shirt_red").Owned);
        Assert.Equal(new[] { "event category=Transaction_VC action=ItemBought label=bundle_starter value=150" }, Bought);
    }

    [Fact]
    public void RealMoneyPurchaseFailsUnpaidAndSucceedsOnlyWhenBillingPays()
    {
        Start();
        // Without billing approval, a real-money pack fails. Once approved, the small pack adds
        // 500 coins to the 500 already held.
        Assert.Equal("failed", Buy("coins_small"));
        Billing.approvePurchases = true;
        Assert.Equal("bought", Buy("coins_small"));
        Assert.Equal(1000, Coins);
        Assert.True(Item("coins_small").Owned);
        Assert.Equal("bought", Buy("coins_big"));
        // Real prices are logged in cents on the events (499) and as 4.99 USD revenue on the
        // transaction hit.
        Assert.Contains("event category=Transaction action=Start label=coins_big value=499", Hits);
        Assert.Contains(Hits, h => h.StartsWith("transaction affiliation=coins_big revenue=4.99 currency=USD"));
        Assert.Contains("event category=Transaction_Real action=coins_big label=USD value=499", Hits);
    }

    [Fact]
    public void OfflineBuyFailsWithTheOfflineMessage()
    {
        Start();
        // The online start stores data first; the offline start then fails the buy and shows the
        // no-connection message.
        Start(online: false);
        Assert.Equal("failed", Buy("hat_cap"));
        Assert.Equal("No connection", WindowManager.instance.GetWindow<Assets.Scripts.CoreUI.Windows.WindowMessage>().Title);
    }

    [Fact]
    public void CouponsGrantOnceAndTheTitlesOwnCodesThroughTheFallback()
    {
        Start();
        var results = new List<string>();
        System.Action<bool, BaseItem> record = (ok, item) => results.Add(ok + " " + (item == null ? "-" : item.ItemId));
        // A code grants at most once, so the second WELCOME fails. The second code needs more
        // frames before its result, unknown codes fail, and no grant changes coins or logs a
        // bought event.
        ShopManager.instance.UseCoupon("WELCOME", record);
        EngineLoop.Step();
        ShopManager.instance.UseCoupon("WELCOME", record);
        EngineLoop.Step();
        ShopManager.instance.UseCoupon("FRIEND2026", record);
        EngineLoop.Run(0.2f);
        ShopManager.instance.UseCoupon("NOPE", record);
        EngineLoop.Run(0.2f);
        Assert.Equal(new[] { "True hat_cap", "False -", "True ball_gold", "False -" }, results);
        Assert.True(Item("ball_gold").Owned);
        Assert.Equal(500, Coins);
        Assert.Empty(Bought);
        // The debug console's coupon command is expected to answer with this fixed text.
        Assert.Equal("dawaj kod", DebugConsole.Run("coupon"));
    }
}
