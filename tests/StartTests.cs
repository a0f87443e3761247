using Assets.Scripts.Managers;
using Assets.Scripts.User;
using Core.InitData;
using Xunit;
using ZenleRix;

public class StartTests : Play
{
    [Fact]
    public void OnlineStartRaisesUserAndInitDataFromServer_OfflineStartReplaysCache()
    {
        UserProfile user = null;
        InitData data = null;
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

        Start(online: false);
        Assert.True(OfflineManager.OfflineMode);
        Assert.False(UserProfileManager.instance.IsLogIn);
        Assert.Equal("Striker", UserProfileManager.instance.CurrentUser.DisplayName);
        Assert.Equal(5, InitDataManager.instance.initData.gameConfig.ExpBoostStartLevel);
    }

    [Fact]
    public void FirstStartOfflineShowsTheOfflineMessage()
    {
        Start(online: false);
        Assert.Null(UserProfileManager.instance.CurrentUser);
        Assert.True(WindowManager.instance.GetWindow<Assets.Scripts.CoreUI.Windows.WindowMessage>().gameObject.activeSelf);
    }
}
