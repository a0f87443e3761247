using System;
using Assets.Scripts.Managers;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs in to the server when the scene starts. Online, the player and the init data come with the login; when the
/// server can't be reached, the game goes offline on the copies kept from the last online start.
/// </summary>
public class LoginManager : Singleton<LoginManager>
{
    public Action OnLoginSuccess;
    public Action OnOfflineLogin;

    private void Start()
    {
        var request = new LoginWithCustomIDRequest
        {
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLogin, OnLoginError);
    }

    private void OnLogin(LoginResult result)
    {
        OfflineManager.OfflineMode = false;
        InitDataManager.instance.Load(result.InfoResultPayload.TitleData[InitDataManager.TitleDataKey]);
        UserProfileManager.instance.Load(result);
        if (OnLoginSuccess != null)
        {
            OnLoginSuccess();
        }
        FireInitialized();
    }

    private void OnLoginError(PlayFabError error)
    {
        if (error.Error != PlayFabErrorCode.ServiceUnavailable && error.Error != PlayFabErrorCode.DownstreamServiceUnavailable)
        {
            Debug.LogError("Login failed: " + error.ErrorMessage);
            return;
        }
        // Nothing kept from an earlier start: the game cannot run offline.
        if (!UserProfileManager.instance.LoadCached() || !InitDataManager.instance.LoadCached())
        {
            OfflineManager.ShowOfflineWindow(true);
            return;
        }
        OfflineManager.OfflineMode = true;
        if (OnOfflineLogin != null)
        {
            OnOfflineLogin();
        }
        FireInitialized();
    }

    /// <summary>
    /// Raised only once both the player and the init data are set, since listeners of each read the other.
    /// </summary>
    private void FireInitialized()
    {
        UserProfileManager.instance.OnCurrentUserInitialize.FireEvents(UserProfileManager.instance.CurrentUser);
        InitDataManager.instance.OnInitDataDownloaded.FireEvents(InitDataManager.instance.initData);
    }
}
