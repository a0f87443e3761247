using System.Linq;
using Assets.Scripts.CoreUI.Windows;
using PlayFab;
using UnityEngine;
using Xunit;

public class LeaderboardTests : Play
{
    [Fact]
    public void RankingWindowBrowsesGlobalAndFriendsBoards()
    {
        Start();
        Scene.MainMenu.RankingButtonOnClick();
        var client = WindowManager.instance.GetWindow<WindowRanking>().Client;
        var board = client.CurrentLeaderboard;
        var player = client.CurrentPlayerLeaderboard;
        // board and player were taken before this step, and the step fills those same objects.
        EngineLoop.Step();
        Assert.Equal("BestScore", board.Name);
        Assert.Equal(new[] { "Zoe 1", "Maria 2", "Striker 3", "Leo 4", "Kai 5" }, board.LeaderboardEntries.Select(e => e.DisplayName + " " + e.Position));
        Assert.Equal(new[] { "Striker 3" }, player.LeaderboardEntries.Select(e => e.DisplayName + " " + e.Position));

        // Prev from BestScore gives Style, and two Next calls from there give Bounces.
        client.Prev();
        Assert.Equal("Style", client.CurrentLeaderboard.Name);
        client.Next();
        client.Next();
        Assert.Equal("Bounces", client.CurrentLeaderboard.Name);

        client.SwitchToSocial();
        EngineLoop.Step();
        // Friends positions are counted among friends only: Striker is 3 globally and 2 here.
        Assert.Equal(new[] { "Maria 1", "Striker 2", "Kai 3" }, client.CurrentLeaderboard.LeaderboardEntries.Select(e => e.DisplayName + " " + e.Position));
        Assert.Equal(2, client.CurrentPlayerLeaderboard.LeaderboardEntries.Single().Position);
    }

    [Fact]
    public void UnreachableServerShowsOfflineWindowAndNextInitAsksAgain()
    {
        Start();
        var board = new Assets.Scripts.Social.GlobalLeaderboard("BestScore");
        PlayFabSettings.Unreachable = true;
        // With the server unreachable, the entries stay null, loading ends, and the No connection
        // message opens.
        board.Init();
        EngineLoop.Step();
        Assert.Null(board.LeaderboardEntries);
        Assert.False(board.IsLoading);
        Assert.Equal("No connection", WindowManager.instance.GetWindow<WindowMessage>().Title);

        PlayFabSettings.Unreachable = false;
        // A later Init loads all five entries, so a failed load does not block the next one.
        board.Init();
        EngineLoop.Step();
        Assert.Equal(5, board.LeaderboardEntries.Count);
    }

    [Fact]
    public void OfflineBoardsSendNoRequest()
    {
        Start();
        Start(online: false);
        // The count is taken after the offline restart. Opening the window, switching to friends
        // and paging must add no call and leave the board empty.
        var calls = PlayFabClientAPI.Calls.Count;
        Scene.MainMenu.RankingButtonOnClick();
        var client = WindowManager.instance.GetWindow<WindowRanking>().Client;
        client.SwitchToSocial();
        client.Next();
        Assert.Equal(calls, PlayFabClientAPI.Calls.Count);
        Assert.Null(client.CurrentLeaderboard.LeaderboardEntries);
    }
}
