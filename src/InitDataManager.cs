/*
 * Holds the title's configuration parsed from JSON: Load parses the server's text and keeps it in
 * PlayerPrefs, and LoadCached parses that kept copy back, returning false when none is stored.
 * LoginManager calls one of them, then fires OnInitDataDownloaded.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Tools;
using Core.InitData;
using PlayFab.Json;
using UnityEngine;

/// <summary>
/// The init data, read from the server's title data at login or, offline, from the copy kept in PlayerPrefs.
/// </summary>
public class InitDataManager : Singleton<InitDataManager>
{
    public const string TitleDataKey = "InitData";

    public InitData initData;
    public InitEvent<InitData> OnInitDataDownloaded = new InitEvent<InitData>();

    public static bool StoreLinkAvailable
    {
        // False until either load has set initData.
        get { return instance != null && instance.initData != null && !string.IsNullOrEmpty(instance.initData.gameConfig.StoreLink); }
    }

    public void Load(string json)
    {
        initData = PlayFabSimpleJson.DeserializeObject<InitData>(json);
        // Saved under the same key LoadCached reads, so a later offline start can reuse this data.
        PlayerPrefs.SetString(OfflineManager.DataSetKey.InitData.ToString(), json);
    }

    public bool LoadCached()
    {
        var cached = PlayerPrefs.GetString(OfflineManager.DataSetKey.InitData.ToString());
        if (string.IsNullOrEmpty(cached))
        {
            return false;
        }
        initData = PlayFabSimpleJson.DeserializeObject<InitData>(cached);
        return true;
    }
}
