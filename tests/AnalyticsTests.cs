using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using PlayFab;
using UnityEngine;
using Xunit;

public class AnalyticsTests : Play
{
    /// <summary>
    /// Looked up on each use rather than kept, so it follows AnalyticsManager.instance after every
    /// Start().
    /// </summary>
    static GoogleAnalyticsV4 Ga { get { return AnalyticsManager.instance.GetComponent<GoogleAnalyticsV4>(); } }

    [Fact]
    public void LoginEventAndDimensionsWaitForInitData()
    {
        Start();
        Scene = SceneBuilder.Build();
        // With the login manager off, the test supplies the user and the init-data events itself.
        LoginManager.instance.enabled = false;
        EngineLoop.Step();
        Assert.StartsWith("Development_1.4.2>GooglePlay-Android", Ga.bundleVersion);
        UserProfileManager.instance.LoadCached();
        InitDataManager.instance.LoadCached();
        var user = UserProfileManager.instance.CurrentUser;
        UserProfileManager.instance.OnCurrentUserInitialize.FireEvents(user);
        // After 1.5 s with a user but no init data, the tracker already has the user id, yet no
        // Login hit has gone out.
        EngineLoop.Run(1.5f);
        Assert.Equal("A1B2C3D4", Ga.Tracker["&uid"]);
        Assert.DoesNotContain(Ga.Sent, h => h.Contains("Login"));

        // Firing init data releases the Login event and sets exactly the six dimensions &cd1 to
        // &cd6.
        InitDataManager.instance.OnInitDataDownloaded.FireEvents(InitDataManager.instance.initData);
        EngineLoop.Run(1.5f);
        Assert.Contains("event category=Application action=Login", Ga.Sent);
        Assert.Equal(new[] { "&cd1", "&cd2", "&cd3", "&cd4", "&cd5", "&cd6" }, Ga.Tracker.Keys.Where(k => k.StartsWith("&cd")).OrderBy(k => k));
        Assert.Equal("1", Ga.Tracker["&cd6"]);
        // Changing the level updates dimension 5 at once, without a step of the engine loop.
        user.Data.Level = 7;
        Assert.Equal("7", Ga.Tracker["&cd5"]);
    }

    [Fact]
    public void ErrorsBecomeExceptionHitsAndPlayerEventsOnlyWhenLoggedIn()
    {
        Start();
        Debug.LogError("boom");
        EngineLoop.Step();
        Assert.Contains("exception boom", Ga.Queued.Concat(Ga.Sent));
        Assert.Equal("boom", PlayFabClientAPI.PlayerEvents.Last(e => e.EventName == "Error").Body["Message"]);

        // Restarted offline, the error still becomes a hit, but the PlayFab call count taken just
        // before must not change.
        Start(online: false);
        var written = PlayFabClientAPI.Calls.Count;
        Debug.LogError("offline boom");
        EngineLoop.Step();
        Assert.Contains("exception offline boom", Ga.Queued.Concat(Ga.Sent));
        Assert.Equal(written, PlayFabClientAPI.Calls.Count);
    }

    [Fact]
    public void TransactionsAreHitsOnlyInAllowedCurrencies()
    {
        Start();
        AnalyticsManager.LogTransaction("coins_small", 0.99, "usd", "t1");
        // Only the USD purchase, given as usd, becomes a transaction hit. The XYZ one becomes a
        // Transaction_Real event whose value 499 is 4.99 in hundredths.
        AnalyticsManager.LogTransaction("coins_big", 4.99, "XYZ", "t2");
        Assert.Single(Ga.Queued, h => h.StartsWith("transaction"));
        Assert.Contains("transaction affiliation=coins_small revenue=0.99 currency=USD id=t1", Ga.Queued);
        Assert.Contains("event category=Transaction_Real action=coins_big label=XYZ value=499", Ga.Queued);
        Assert.Equal("EUR", AnalyticsCurrencyConversion.TryNormalize(" € "));
    }

    [Fact]
    public void EndGameSendsTheStyleUnderStyle()
    {
        Start();
        // The request's Style of 77 must appear in the GamePlayEnd body under Style, and no Level
        // key may be sent.
        var response = new PlayFabEndGameRequest.PlayFabEndGameResponse { Score = 10, Request = new PlayFabEndGameRequest { Bounces = 4, Style = 77 } };
        AnalyticsManager.LogEndGame(new PlayerGameInfo { TimeInGame = 30 }, response);
        EngineLoop.Step();
        var body = PlayFabClientAPI.PlayerEvents.Last(e => e.EventName == "GamePlayEnd").Body;
        Assert.Equal(77, body["Style"]);
        Assert.False(body.ContainsKey("Level"));
    }

    [Fact]
    public void AnalyticsCommandTurnsLogsOnAndOff()
    {
        Start();
        var logs = new List<string>();
        Application.logMessageReceived += (message, stack, type) => logs.Add(message);
        // Each Analytics command flips logging and returns the new state, true and then false, so
        // only the first GamePlay line is logged.
        Assert.Equal(true, DebugConsole.Run("Analytics"));
        AnalyticsManager.LogGamePlay("Start");
        Assert.Equal(false, DebugConsole.Run("Analytics"));
        AnalyticsManager.LogGamePlay("Again");
        Assert.Equal(new[] { "GamePlay: Start:NONE:0" }, logs);
    }

    [Fact]
    public void VersionStrings()
    {
        Assert.Equal("Version: 1.0.42:8f3c2", VersionManager.VersionInfo.GUIString);
        // Build 7 and hash abc give the GUIString 1.0.7:abc, and hash, branch and stage give the
        // PrintedVersion abc@dev Beta.
        var info = VersionManager.CreateVersionInfo(Stage.Beta, "abc", "dev", 7, Builder.CI);
        Assert.Equal("abc@dev Beta", info.PrintedVersion);
        Assert.Equal("Version: 1.0.7:abc", info.GUIString);
        Assert.Equal("Builder: CI", info.PrintedBuilder);
    }
}
