/*
 * Load and LoadCached each set IsLogIn and pass the profile to Use, which hooks the settings, the
 * five hints and the inventory so their change messages call Save, then saves once. Save
 * serializes CurrentUser, so Use must have run first, and it writes to the server only when logged
 * in and not offline.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Tools;
using Assets.Scripts.User;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

/// <summary>
/// The current player, built from the server's user data at login (a new player from the init data's settings) or,
/// offline, from the copy kept in PlayerPrefs. Settings and inventory changes are kept with the profile, in PlayerPrefs
/// and (online) in the server's user data.
/// </summary>
public class UserProfileManager : Singleton<UserProfileManager>
{
    /// <summary>
    /// Key of the profile JSON in the server's user data, read in Load and written in Save.
    /// </summary>
    public const string UserDataKey = "Profile";

    public UserProfile CurrentUser { get; private set; }
    public bool IsLogIn { get; private set; }
    public InitEvent<UserProfile> OnCurrentUserInitialize = new InitEvent<UserProfile>();

    public void Load(LoginResult result)
    {
        var info = result.InfoResultPayload;
        UserDataRecord record;
        // No stored profile means a first login, so a fresh profile gets the new-player settings
        // from the init data.
        var profile = info.UserData.TryGetValue(UserDataKey, out record)
            ? PlayFabSimpleJson.DeserializeObject<UserProfile>(record.Value)
            : new UserProfile { Settings = InitDataManager.instance.initData.newPlayerSettings };
        // A currency missing from the payload leaves its variable at 0, because TryGetValue writes
        // the default on failure.
        int coins, energy;
        info.UserVirtualCurrency.TryGetValue("cc", out coins);
        info.UserVirtualCurrency.TryGetValue("EN", out energy);
        // These server values replace whatever the stored JSON held for identity, currencies and
        // items.
        profile.PlayFabId = result.PlayFabId;
        profile.DisplayName = info.PlayerProfile.DisplayName;
        profile.Inventory.Coins = coins;
        profile.Inventory.Energy = energy;
        profile.Inventory.Items = info.UserInventory;
        IsLogIn = true;
        Use(profile);
    }

    public bool LoadCached()
    {
        // GetString gives an empty string for a missing key, so this returns false and IsLogIn and
        // CurrentUser stay as they were.
        var cached = PlayerPrefs.GetString(OfflineManager.DataSetKey.UserProfile.ToString());
        if (string.IsNullOrEmpty(cached))
        {
            return false;
        }
        IsLogIn = false;
        Use(PlayFabSimpleJson.DeserializeObject<UserProfile>(cached));
        return true;
    }

    private void Use(UserProfile profile)
    {
        CurrentUser = profile;
        var settings = profile.Settings;
        settings.OnBindingUpdate += message => Save();
        foreach (var hint in new[] { settings.FocusModeHint, settings.NormalCircleHint, settings.PerfectCircleHint, settings.RevivalHint, settings.TrickModeHint })
        {
            hint.OnBindingUpdate += message => Save();
        }
        // Messages named CoinsChange don't save, but every other inventory message does.
        profile.Inventory.OnBindingUpdate += message =>
        {
            if (message.Name != "CoinsChange")
            {
                Save();
            }
        };
        // Saving at once writes the merged profile to PlayerPrefs and, when online, to the server.
        Save();
    }

    public void Save()
    {
        var json = PlayFabSimpleJson.SerializeObject(CurrentUser);
        PlayerPrefs.SetString(OfflineManager.DataSetKey.UserProfile.ToString(), json);
        // The server update has no success callback, and its failures go to
        // PlayFabCalls.OnPlayFabCallbackError.
        if (IsLogIn && !OfflineManager.OfflineMode)
        {
            var request = new UpdateUserDataRequest();
            request.Data = new System.Collections.Generic.Dictionary<string, string> { { UserDataKey, json } };
            PlayFabClientAPI.UpdateUserData(request, null, PlayFabCalls.OnPlayFabCallbackError);
        }
    }
}
