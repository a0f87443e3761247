using Assets.Scripts.Managers;
using PlayFab;
using UnityEngine;

public static class PlayFabCalls
{
    /// <summary>
    /// Logs a failed server call; when the server can't be reached the offline message shows.
    /// </summary>
    public static void OnPlayFabCallbackError(PlayFabError error)
    {
        Debug.LogError("Server call failed: " + error.Error + " " + error.ErrorMessage);
        if (error.Error == PlayFabErrorCode.ServiceUnavailable)
        {
            OfflineManager.ShowOfflineWindow(false);
        }
    }
}
