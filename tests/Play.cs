using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game's scene as the program does, on this test's own PlayerPrefs file and a server that can be reached.
/// </summary>
public abstract class Play : IDisposable
{
    protected Scene Scene;

    protected Play()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Guid.NewGuid().ToString("N") + ".json");
        PlayFabSettings.Unreachable = false;
        PlayFabSettings.DataFile = Path.Combine(AppContext.BaseDirectory, "PlayFab", "server.json");
        Billing.approvePurchases = false;
        PlayFabClientAPI.server = null;
        Time.timeScale = 1f;
    }

    /// <summary>Loads the scene and plays its first second: the login and the loads.</summary>
    protected Scene Start(bool online = true)
    {
        PlayFabSettings.Unreachable = !online;
        Scene = SceneBuilder.Build();
        EngineLoop.Run(1f);
        return Scene;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
    }
}
