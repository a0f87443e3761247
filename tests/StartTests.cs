/*
 * Check what a start loads and what later starts keep. Online, the user and init data come from
 * the server; offline, from the cached copies. Settings and purchases must carry over to the next
 * online and offline starts. The tests also cover a new player's defaults and naming, and a first
 * start with no connection and no cache.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.User;
using Core.InitData;
using PlayFab;
using Xunit;
using ZenleRix;

public class StartTests : Play
{
    [Fact]
    public void OnlineStartRaisesUserAndInitDataFromServer_OfflineStartReplaysCache()
    {
        UserProfile user = null;
        InitData data = null;
        // The scene is built by hand so both handlers are attached before the first second of
        // frames raises them.
        Scene = SceneBuilder.Build();
        UserProfileManager.instance.OnCurrentUserInitialize += u => user = u;
        InitDataManager.instance.OnInitDataDownloaded += d => data = d;
        UnityEngine.EngineLoop.Run(1f);

        Assert.Equal("Striker", user.DisplayName);
        Assert.Equal("A1B2C3D4", user.PlayFabId);
        Assert.Equal(3, user.Data.Level);
        Assert.Equal(500, user.Inventory.Coins);
        Assert.Equal("shoes_basic", user.Settings.Shoes);
        Assert.Equal(1, data.gameConfig.EnergyGameCost);
        Assert.True(UserProfileManager.instance.IsLogIn);
        Assert.False(OfflineManager.OfflineMode);
        Assert.Equal(GameStateType.MainMenu, GameStateManager.Current.Type);

        // An offline start after an online one is not logged in but still gets the player and init
        // data stored by the first.
        Start(online: false);
        Assert.True(OfflineManager.OfflineMode);
        Assert.False(UserProfileManager.instance.IsLogIn);
        Assert.Equal("Striker", UserProfileManager.instance.CurrentUser.DisplayName);
        Assert.Equal(5, InitDataManager.instance.initData.gameConfig.ExpBoostStartLevel);
    }

    [Fact]
    public void WhatOneStartChangedHoldsAtTheNextStartsOnlineAndOffline()
    {
        Start();
        SoundManager.instance.SwitchSound();
        SoundManager.instance.SetMusic(false);
        UserProfileManager.instance.CurrentUser.Settings.FocusModeHint.Value = true;
        // The cap purchase takes 100 of the 500, so 400 is expected at both later starts.
        new ShopManager.Transaction().Buy(ShopManager.instance.AllItemsDictionary["hat_cap"]);
        UnityEngine.EngineLoop.Run(0.2f);

        foreach (var online in new[] { true, false })
        {
            // Each restart clears the server reference, as the Play constructor does.
            PlayFabClientAPI.server = null;
            Start(online);
            var user = UserProfileManager.instance.CurrentUser;
            Assert.False(SoundManager.instance.SoundEnabled);
            Assert.False(user.Settings.Music);
            Assert.True(user.Settings.FocusModeHint.Value);
            Assert.Equal(400, user.Inventory.Coins);
            Assert.True(ShopManager.instance.AllItemsDictionary["hat_cap"].Owned);
        }
    }

    [Fact]
    public void ANewPlayerStartsWithTheFreeItemsAndCanBeNamed()
    {
        // A different device id gives a new player, with sound and music on and the free items
        // selected. The variable is cleared in finally, so later tests use the default id even if
        // Start throws.
        System.Environment.SetEnvironmentVariable("DEVICE_ID", "another");
        try
        {
            Start();
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("DEVICE_ID", null);
        }
        var settings = UserProfileManager.instance.CurrentUser.Settings;
        Assert.True(settings.Sound && settings.Music);
        Assert.True(ShopManager.instance.AllItemsDictionary["location_park"].Selected && ShopManager.instance.AllItemsDictionary["shoes_basic"].Selected);
        var enterName = WindowManager.instance.GetWindow<Assets.Scripts.CoreUI.Windows.WindowEnterName>();
        Scene.MainMenu.RankingButtonOnClick();
        // A single-space name is refused and keeps the name window open. A real name is saved and
        // opens the ranking after one frame.
        enterName.Confirm(" ");
        UnityEngine.EngineLoop.Step();
        Assert.True(enterName.gameObject.activeSelf);
        enterName.Confirm("Newbie");
        UnityEngine.EngineLoop.Step();
        Assert.Equal("Newbie", UserProfileManager.instance.CurrentUser.DisplayName);
        Assert.True(WindowManager.instance.GetWindow<Assets.Scripts.CoreUI.Windows.WindowRanking>().gameObject.activeSelf);
    }

    [Fact]
    public void FirstStartOfflineShowsTheOfflineMessage()
    {
        // With no connection and nothing cached, no user is loaded and the message window opens.
        Start(online: false);
        Assert.Null(UserProfileManager.instance.CurrentUser);
        Assert.True(WindowManager.instance.GetWindow<Assets.Scripts.CoreUI.Windows.WindowMessage>().gameObject.activeSelf);
    }
}
