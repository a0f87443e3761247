using System;
using System.IO;
using Newtonsoft.Json.Linq;
using PlayFab;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game's scene as the program does, on this test's own PlayerPrefs and server data files and a server that
/// can be reached.
/// </summary>
public abstract class Play : IDisposable
{
    protected Scene Scene;

    protected Play()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Guid.NewGuid().ToString("N") + ".json");
        PlayFabSettings.Unreachable = false;
        PlayFabSettings.DataFile = Path.Combine(Path.GetTempPath(), "tests-server-" + Guid.NewGuid().ToString("N") + ".json");
        Billing.approvePurchases = false;
        PlayFabClientAPI.server = null;
        Time.timeScale = 1f;
    }

    /// <summary>Writes this test's server data: the shipped data with the given change.</summary>
    protected static void ServerData(Action<JObject> change)
    {
        var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "server.json")));
        change(data);
        File.WriteAllText(PlayFabSettings.DataFile, data.ToString());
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
        File.Delete(PlayFabSettings.DataFile);
    }
}
