/*
 * Drive the main menu through the shared Play harness. Each test starts the scene, then presses
 * menu buttons or sets profile, init data and clock values. It steps the engine loop and checks
 * the game state, the open windows, the menu flags and the recorded sounds. The tests cover energy
 * spending, the level-up and pre-game gates on Play, the arena contest, the promotion and
 * free-gift timers, naming before ranking, and the tap hint, recording and offline buttons.
 */
using System;
using System.Linq;
using Assets.Scripts.CoreUI.Windows;
using Assets.Scripts.Managers;
using UnityEngine;
using Xunit;
using ZenleRix;

public class MainMenuTests : Play
{
    /// <summary>
    /// Reads only the active flag of the window manager's instance of T, so hiding a window makes
    /// this false without removing the window.
    /// </summary>
    static bool Showing<T>() where T : Window { return WindowManager.instance.GetWindow<T>().gameObject.activeSelf; }

    [Fact]
    public void ARoundCostsItsEnergyUntilTheRefillWindowAndTheNextStartKeepsIt()
    {
        // With the round cost raised to 2, the expected energies imply 3 at the start: 3 − 2
        // leaves 1 after the first round, which is too little for a second one.
        ServerData(data => data["TitleData"]["InitData"]["gameConfig"]["EnergyGameCost"] = 2);
        Start();
        Scene.MainMenu.PlayButtonOnClick();
        Assert.Equal(GameStateType.PlayingGameplay, GameStateManager.Current.Type);
        Assert.True(Scene.PlayingGameplay.gameObject.activeSelf);
        Assert.False(Scene.MainMenu.gameObject.activeSelf);
        Assert.Equal(1, Scene.MainMenu.Inventory.Energy);

        // Back in the menu with 1 energy, the second press must open the refill window and play
        // the depleted cue instead of changing state. The sound log is cleared first so only this
        // press's cues are searched.
        GameStateManager.GoToState(GameStateType.MainMenu);
        AudioSource.Played.Clear();
        Scene.MainMenu.PlayButtonOnClick();
        Assert.True(Showing<WindowRefillEnergy>());
        Assert.Contains(AudioSource.Played, l => l.Contains("HUD_EnergyDepleted"));
        Assert.Equal(GameStateType.MainMenu, GameStateManager.Current.Type);

        // Restarting with the server reference cleared, as the Play constructor does, checks that
        // the spent energy still reads 1 at the next start.
        PlayFab.PlayFabClientAPI.server = null;
        Start();
        Assert.Equal(1, Scene.MainMenu.Inventory.Energy);
    }

    [Fact]
    public void PlayWaitsForTheLevelUpWindowThenAnExperiencedPlayerStartsFromThePreGameView()
    {
        Start();
        var user = UserProfileManager.instance.CurrentUser;
        // While the level-up window is up, Play must leave the state at MainMenu, so the window
        // has to be hidden before the next press.
        WindowManager.instance.GetWindow<WindowLevelUp>().InitializeAndShow(4);
        Scene.MainMenu.PlayButtonOnClick();
        Assert.Equal(GameStateType.MainMenu, GameStateManager.Current.Type);
        WindowManager.instance.GetWindow<WindowLevelUp>().Hide();

        // The shipped player is level 3 and goes straight into gameplay in the first test. At
        // level 5, Play stops at the pre-game view, and only its start button begins the round.
        user.Data.Level = 5;
        Scene.MainMenu.PlayButtonOnClick();
        Assert.Equal(GameStateType.BeforePlayingGameplay, GameStateManager.Current.Type);
        var preGame = (BeforePlayingGameplayUI)Scene.Find(typeof(BeforePlayingGameplayUI));
        Assert.True(preGame.gameObject.activeSelf);
        Assert.False(Scene.MainMenu.gameObject.activeSelf || Scene.PlayingGameplay.gameObject.activeSelf);
        preGame.StartButtonOnClick();
        Assert.Equal(GameStateType.PlayingGameplay, GameStateManager.Current.Type);
        Assert.True(Scene.PlayingGameplay.gameObject.activeSelf);
        Assert.False(preGame.gameObject.activeSelf);
        // With the shipped round cost of 1, one round leaves 3 − 1 = 2.
        Assert.Equal(2, user.Inventory.Energy);
    }

    [Fact]
    public void ArenaFollowsTheContestTimesAndTheLastVisit()
    {
        Start();
        // After start, the shipped init data gives a running contest, and the arena button is
        // enabled, active and flagged.
        Assert.True(Scene.MainMenu.ArenaIsEnabled && Scene.MainMenu.ArenaIsActive && Scene.MainMenu.HasArenaNotification);
        Scene.MainMenu.ArenaButonOnClick();
        Assert.True(Showing<WindowArenaJoin>());
        var data = InitDataManager.instance.initData;
        // Receiving the init data again after the join window was opened clears the notification.
        Scene.MainMenu.OnInitDataDownloaded(data);
        Assert.False(Scene.MainMenu.HasArenaNotification);

        UserProfileManager.instance.CurrentUser.Data.JoinedCurrentArenaContest = true;
        Scene.MainMenu.ArenaButonOnClick();
        Assert.True(Showing<WindowArenaLeaderboards>());
        // Moving the contest end one second into the past takes effect within half a second of
        // frames: the arena stays enabled but is no longer active, and the button area height is
        // expected at 300.
        data.arenaData.EndTimeUTC = DateTime.UtcNow.AddSeconds(-1);
        EngineLoop.Run(0.5f);
        Assert.False(Scene.MainMenu.ArenaIsActive);
        Assert.True(Scene.MainMenu.ArenaIsEnabled);
        Assert.Equal(300f, Scene.MainMenu.ButtonArea.preferredHeight);

        // A player who has not joined, with the last-seen time a day back, gets the arena disabled
        // but the notification shown once the init data arrives again.
        UserProfileManager.instance.CurrentUser.Data.JoinedCurrentArenaContest = false;
        PlayerPrefs.SetString("AreaLastTimeSeen", DateTime.UtcNow.AddDays(-1).ToString());
        Scene.MainMenu.OnInitDataDownloaded(data);
        Assert.False(Scene.MainMenu.ArenaIsEnabled);
        Assert.True(Scene.MainMenu.HasArenaNotification);
    }

    [Fact]
    public void PromotionActivatesOpensOnceAndCountsDown()
    {
        Start();
        // The starter bundle is the active promotion after start, and its window opens without a
        // press.
        Assert.Equal("bundle_starter", Scene.MainMenu.ActivePromotion.Item.ItemId);
        Assert.True(Scene.MainMenu.PromotionIsAvailable);
        Assert.True(Showing<WindowPromotion>());
        // Ending half a second past a whole second keeps the expected text steady against the time
        // the step itself takes: about 10.5 s left shows 00:00:10, and 8.5 s shows 00:00:08.
        Scene.MainMenu.ActivePromotion.End = DateTime.UtcNow.AddSeconds(10.5);
        EngineLoop.Step();
        Assert.Equal("00:00:10", Scene.MainMenu.PromotionTimeLeft);
        Scene.MainMenu.ActivePromotion.End = DateTime.UtcNow.AddSeconds(8.5);
        EngineLoop.Step();
        Assert.Equal("00:00:08", Scene.MainMenu.PromotionTimeLeft);
        // An end time already past makes the promotion unavailable at the next frame.
        Scene.MainMenu.ActivePromotion.End = DateTime.UtcNow.AddSeconds(-1);
        EngineLoop.Step();
        Assert.False(Scene.MainMenu.PromotionIsAvailable);
    }

    [Fact]
    public void FreeGiftWaitsForTheIntervalAndNoAdShowsTheMessage()
    {
        Start();
        var settings = UserProfileManager.instance.CurrentUser.Settings;
        Assert.True(Scene.MainMenu.IsVideoAvailable);
        // A gift received 5 seconds ago blocks the video. The prefix fits a 30-minute wait, 30:00
        // − 0:05 = 29:55, and leaves the last digit free for timing drift.
        settings.GiftReceivedLastTime = DateTime.UtcNow.AddSeconds(-5);
        EngineLoop.Step();
        Assert.False(Scene.MainMenu.IsVideoAvailable);
        Assert.StartsWith("00:29:5", Scene.MainMenu.VideoTimeLeft);

        // A gift 31 minutes back is past that wait, so the video offer returns.
        settings.GiftReceivedLastTime = DateTime.UtcNow.AddMinutes(-31);
        EngineLoop.Step();
        Assert.True(Scene.MainMenu.IsVideoAvailable);
        // With no ad ready, the button shows the message window; a later success callback opens
        // the video-ad window.
        Scene.MainMenu.WatchAdButtonOnClick();
        Assert.Equal("No video is available right now. Try again later.", WindowManager.instance.GetWindow<WindowMessage>().Title);
        Scene.MainMenu.OnSuccessVideo();
        Assert.True(Showing<WindowVideoAd>());
    }

    [Fact]
    public void RankingWithoutANameAsksForItFirst()
    {
        Start();
        // A name made of a single space counts as no name, so Ranking opens the name window and
        // not the ranking.
        UserProfileManager.instance.CurrentUser.DisplayName = " ";
        Scene.MainMenu.RankingButtonOnClick();
        Assert.True(Showing<WindowEnterName>());
        Assert.False(Showing<WindowRanking>());
        // The confirmed name is applied and the ranking opened only after one frame, hence the
        // step before the checks.
        WindowManager.instance.GetWindow<WindowEnterName>().Confirm("Neo");
        EngineLoop.Step();
        Assert.Equal("Neo", UserProfileManager.instance.CurrentUser.DisplayName);
        Assert.False(Showing<WindowEnterName>());
        Assert.True(Showing<WindowRanking>());
    }

    [Fact]
    public void MenuPanelsHintAndRecording()
    {
        Start();
        // The promotion window that opens at start is closed first. The loop then gives the tap
        // hint up to 140 frames to appear and stops as soon as it does.
        WindowManager.instance.GetWindow<WindowPromotion>().Hide();
        for (var i = 0; i < 140 && !Scene.MainMenu.TapHintVisible; i++)
        {
            EngineLoop.Step();
        }
        Assert.True(Scene.MainMenu.TapHintVisible);
        // Opening the shop hides both the tap hint and the bottom panel after one frame.
        Scene.MainMenu.ShopButtonOnClick();
        EngineLoop.Step();
        Assert.False(Scene.MainMenu.TapHintVisible);
        Assert.False(Scene.MainMenu.BottomPanelIsVisible);

        Assert.True(Scene.MainMenu.RecordToggleIsVisible);
        // The record button toggles Everyplay recording on with the first press and off with the
        // second. Recording started through ReplayKit also counts as the menu's recording state.
        Scene.MainMenu.RecordButtonOnClick();
        Assert.True(Everyplay.IsRecording());
        Scene.MainMenu.RecordButtonOnClick();
        Assert.False(Everyplay.IsRecording());
        UnityReplayKit.Instance.StartRecording();
        Assert.True(Scene.MainMenu.IsRecording);

        Scene.MainMenu.OfflineButtonOnClick();
        Assert.Equal("No connection", WindowManager.instance.GetWindow<WindowMessage>().Title);
        // The test counter window is expected to close itself within 3.1 seconds.
        Scene.MainMenu.TestWindowCounter();
        EngineLoop.Run(3.1f);
        Assert.False(Showing<WindowCounter>());
        // In offline mode, Rate Us is expected to open exactly one window more than were counted
        // before it.
        var windows = WindowManager.instance.WindowCount;
        OfflineManager.OfflineMode = true;
        Scene.MainMenu.RateUsButtonOnClick();
        Assert.Equal(windows + 1, WindowManager.instance.WindowCount);
    }
}
