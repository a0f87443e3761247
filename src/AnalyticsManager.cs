/*
 * Reports game activity to two analytics sinks: a Google Analytics tracker component on the same
 * object and PlayFab player events, with some calls also setting OneSignal tags. Awake sets up the
 * tracker and hooks Unity's log stream so that logs of type Error become error events. Start
 * subscribes to user initialization, starts a once-a-second hit flush and marks when init data has
 * downloaded. Custom dimensions are set only after both the user is initialized and the init data
 * is in. The static logging methods use the static tracker assigned in Awake, so they need Awake
 * to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Eventbus;
using Assets.Scripts.Items;
using Assets.Scripts.Items.Boosters;
using Assets.Scripts.Modals;
using Assets.Scripts.Store;
using Assets.Scripts.User;
using Core.AB;
using Core.InitData;
using ZenleRix;
using ZenleRix.Broadcasting;
using Foundation.Databinding;
using PlayFab;
using PlayFab.ClientModels;
using Purchasing;
using UnityEngine;
using UPR;
using VoxelBusters.NativePlugins;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Static so the static logging methods can reach it; assigned in Awake from the component on
    /// this object.
    /// </summary>
    static GoogleAnalyticsV4 ga;

    /// <summary>
    /// Each member's name becomes a key in the PlayFab event body through ToString, so renaming a
    /// member changes the key that is sent.
    /// </summary>
    public enum PlayFabEventField
    {
        Screen,
        Timing,
        Action,
        Target,
        Cost,
        Item,
        Currency,
        Network,
        Coins,
        BestScore,
        Score,
        Bounces,
        Style,
        Booster,
        Level,
        Speed,
        FailAnim,
        Revives,
        Elapsed,
        Perfect,
        Label,
        Value,
        Message,
        StackTrace,

    }

    /// <summary>
    /// The numeric values are custom dimension indexes: userId is 1 and the rest follow, so testAB
    /// is 6. Reordering members changes which dimension receives which value.
    /// </summary>
    public enum AnalyticsCustomDimension
    {
        userId = 1,
        modelInfo,
        resolution,
        platform,
        playerLevel,
        testAB,
    }


    /// <summary>
    /// Off by default and flipped by the "Analytics" console command; Log checks it.
    /// </summary>
    static bool logsEnabled;

    /// <summary>
    /// Set by the init data event in Start; WaitForInitDataDownloaded waits on it.
    /// </summary>
    bool initDataDownloaded = false;

    private static string ModelInfo
    {
        get
        {
            return "Model: " + SystemInfo.deviceModel + " Cores: " + Environment.ProcessorCount + " Memory: " + SystemInfo.systemMemorySize + " MB" + "System: " + SystemInfo.operatingSystem;
        }
    }

    private static string Resolution
    {
        get
        {
            return "Width: " + Screen.width + " Height: " + Screen.height;
        }
    }

    private string Platform
    {
        get
        {
            return VersionManager.VersionInfo.buildStage + ":" + VersionInfo.Platform;
        }
    }


    /// <summary>
    /// Created once and yielded on every pass of DispatchHits.
    /// </summary>
    readonly WaitForSeconds dispatchInterval = new WaitForSeconds(1f);
    
    protected override void Awake()
    {
        base.Awake();

        ga = GetComponent<GoogleAnalyticsV4>();
        VersionInfo versionInfo = VersionManager.VersionInfo;
        string storeInfo = "GooglePlay";
        // Joins build stage, bundle version, the fixed store name and platform, e.g. "beta", "1.2"
        // and "Android" give "beta_1.2>GooglePlay-Android".
        ga.bundleVersion = string.Format("{0}_{1}>{2}-{3}", versionInfo.buildStage, versionInfo.bundleVersion, storeInfo, VersionInfo.Platform);

        ga.dryRun = false;
        ga.logLevel = GoogleAnalyticsV4.DebugMode.WARNING;

        // The handler is removed in OnDestroy.
        Application.logMessageReceived += ApplicationOnLogMessageReceived;
    }

    private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        // Only the Error type is forwarded; warnings, asserts and exceptions are not.
        if (type == LogType.Error)
        {
            LogError(condition, stackTrace);
        }
    }

    
	// Use this for initialization
	void Start ()
	{
        // This handler sets the user ID at once; the one added two lines below waits for init data
        // before setting dimensions.
        Singleton<UserProfileManager>.instance.OnCurrentUserInitialize += InstanceOnOnCurrentUserInitialize;
        StartCoroutine(DispatchHits());
        Singleton<UserProfileManager>.instance.OnCurrentUserInitialize += instance_OnCurrentUserInitialize;
        // Once set, the flag never goes back to false.
        InitDataManager.instance.OnInitDataDownloaded += o => initDataDownloaded = true;
        DebugConsole.RegisterCommand("Analytics", EnableAnalyticsLogs);
	}

    object EnableAnalyticsLogs(string[] args)
    {
        // Returns the new state, so the console shows whether logs are now on.
        logsEnabled = !logsEnabled;

        return logsEnabled;
    }

    private void instance_OnCurrentUserInitialize(UserProfile obj)
    {
        StartCoroutine(WaitForInitDataDownloaded(obj));
    }

    public IEnumerator WaitForInitDataDownloaded(UserProfile obj)
    {
        // Checked every frame; if init data never arrives, no login event or dimensions are sent.
        yield return new WaitWhile(() => !initDataDownloaded);

        // The EnergyActive flag is sent as "1" or "0" in the testAB dimension.
        var testAB = obj.EnergyActive ? "1" : "0";


        ga.LogEvent(new EventHitBuilder().SetEventCategory("Application").SetEventAction("Login"));
        // The field name is the custom dimension prefix followed by the index, here 1.
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.userId), obj.PlayFabId);
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.playerLevel), obj.Data.Level.ToString());
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.platform), Platform);
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.resolution), Resolution);
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.modelInfo), ModelInfo);
        ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.testAB), testAB);
        // Keeps the playerLevel dimension current as the level changes later.
        obj.Data.OnBindingUpdate += Data_OnBindingUpdate;
    }

    private void Data_OnBindingUpdate(ObservableMessage obj)
    {
        // Only updates named "Level" change the dimension; all others are ignored.
        if (obj.Name == "Level")
            ga.SetOnTracker(new Field("" + (Fields.CUSTOM_DIMENSION) + (int)AnalyticsCustomDimension.playerLevel), obj.Value.ToString());
    }

    void InstanceOnOnCurrentUserInitialize(UserProfile userProfile)
    {
        Log("User:" + userProfile.PlayFabId);
        ga.SetUserIDOverride(userProfile.PlayFabId);
    }

    public static void LogScreen(string screen)
    {
        // Any screen whose name contains "Confirmation" (case-sensitive) is sent to neither sink.
        if (screen.Contains("Confirmation"))
        {
            return;
        }

        Log("screen:" + screen);
        ga.LogScreen(screen);
        LogPlayfabEvent("Screen", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Screen, screen));
    }

    public static void LogTiming(string category, string timingName, long count)
    {
        Log("Timing: " + string.Format("{0}:{1}:{2}", category, timingName, count));
        ga.LogTiming(new TimingHitBuilder().SetTimingCategory(category).SetTimingName(timingName).SetTimingInterval(count));
        // PlayFab gets the category and name joined, e.g. "Menu" and "Load" give action
        // "Menu_Load".
        LogPlayfabEvent("Timing", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Timing, count),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Action, string.Format("{0}_{1}", category, timingName)));
    }

    public static void LogSocial(string network, string action, string target)
    {
        Log("Social:" + string.Format("{0}:{1}:{2}", network, action, target));
        ga.LogSocial(new SocialHitBuilder().SetSocialNetwork(network).SetSocialAction(action).SetSocialTarget(target));
        LogPlayfabEvent("Social", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Action, action),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Target, target), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Network, network));
        // The tag key is network and action joined with no separator, e.g. "Facebook" and "Share"
        // give "FacebookShare", with the target as value.
        OneSignal.SendTag(network + action, target);
    }

    public static void LogTransaction(string item, double cost, string currency, string id)
    {
        // The currency is normalized first; only the transaction hit depends on it being allowed,
        // while the event and PlayFab event below are sent either way.
        currency = AnalyticsCurrencyConversion.TryNormalize(currency);

        if (AnalyticsAllowedCurrencies.IsAllowedCurrency(currency))
        {
            ga.LogTransaction(new TransactionHitBuilder().SetAffiliation(item).SetRevenue(cost).SetCurrencyCode(currency).SetTransactionID(id));
        }
        else
        {
            Debug.Log("currency is not supported: " + currency);
        }

        // Needs a current user, since its level is read for the PlayFab event.
        UserProfile profile = Singleton<UserProfileManager>.instance.CurrentUser;
        // The cast truncates toward zero rather than rounding; 2.5 becomes 250.
        ga.LogEvent("Transaction_Real", item, currency, (long)(cost * 100));
        LogPlayfabEvent("Transaction_Real", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Cost, cost),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Item, item), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Currency, currency),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Level, profile.Data.Level));
    }

    /// <summary>
    /// Writes to the log while the "Analytics" console command has turned logs on.
    /// </summary>
    static void Log(string s)
    {
        if (logsEnabled)
        {
            Debug.Log(s);
        }
    }

    IEnumerator DispatchHits()
    {
        // Flushes queued tracker hits each second for as long as the coroutine runs.
        while (true)
        {
            ga.DispatchHits();
            yield return dispatchInterval;
        }
    }

    public static void LogPlayfabEvent(string eventName, params KeyValuePair<PlayFabEventField, object>[] data)
    {
        // Events are dropped while no user is logged in.
        if (Singleton<UserProfileManager>.instance.IsLogIn == false)
        {
            return;
        }

        try
        {
            var playerWriteRequest = new WriteClientPlayerEventRequest
            {
                EventName = eventName,
                Body = data.ToDictionary(s => s.Key.ToString(), s => s.Value)
            };
            PlayFabClientAPI.WritePlayerEvent(playerWriteRequest, ResultCallback, ErrorCallback);
        }
        catch (Exception e)
        {
            // This Error log comes back through ApplicationOnLogMessageReceived and is reported as
            // an error event.
            Debug.LogError(e);
        }
    }

    private static void ErrorCallback(PlayFabError error)
    {
    }

    private static void ResultCallback(WriteEventResponse writeEventResponse)
    {
    }

    public static void LogTransactionStart(BaseItem item, string platform)
    {
        // The price is sent in whole hundredths, rounded to the nearest, so 4.99 is sent as 499.
        ga.LogEvent("Transaction", "Start", item.ItemId, (long)Math.Round(item.RMPrice * 100));
        LogPlayfabEvent("Transaction_Start", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Item, item.ItemId));
    }

    public static void LogItemBought(string itemId, int coinPrice)
    {
        UserProfile profile = Singleton<UserProfileManager>.instance.CurrentUser;
        // The coin price is the event value.
        ga.LogEvent("Transaction_VC", "ItemBought", itemId, coinPrice);
        LogPlayfabEvent("Transaction_VC", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Item, itemId), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Coins, coinPrice),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Level, profile.Data.Level));

        // Tag key is "Item_" plus the item ID, value the coin price as text.
        OneSignal.SendTag("Item_" + itemId, coinPrice.ToString());
    }

    public static void LogEndGame(PlayerGameInfo gameInfo, PlayFabEndGameRequest.PlayFabEndGameResponse offlineResponse)
    {
        Log("GamePlayEnd: " + string.Format("{0}:{1}:{2}:{3}", offlineResponse.Score, offlineResponse.Request.Bounces, offlineResponse.Request.Style, gameInfo.TimeInGame));

        // The tracker gets one event per metric with the metric named in the label, while PlayFab
        // gets a single event holding all of them plus the revive count.
        ga.LogEvent("GamePlay", "End", "Score", offlineResponse.Score);
        ga.LogEvent("GamePlay", "End", "Bounces", offlineResponse.Request.Bounces);
        ga.LogEvent("GamePlay", "End", "Style", offlineResponse.Request.Style);
        ga.LogEvent("GamePlay", "End", "Perfect", gameInfo.PerfectCount);
        ga.LogEvent("GamePlay", "End", "Elapsed", gameInfo.TimeInGame);
        LogPlayfabEvent("GamePlayEnd", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Score, offlineResponse.Score),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Bounces, offlineResponse.Request.Bounces),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Style, offlineResponse.Request.Style),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Elapsed, gameInfo.TimeInGame),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Revives, gameInfo.Revive),
            new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Perfect, gameInfo.PerfectCount));
    }

    public static void LogGamePlay(string name, string label = "NONE", long val = 0L)
    {
        Log("GamePlay: "+string.Format("{0}:{1}:{2}", name, label, val));
        ga.LogEvent("GamePlay", name, label, val);
        // The PlayFab event name is "GamePlay" plus name, e.g. "Start" gives "GamePlayStart";
        // label and value default to "NONE" and 0.
        LogPlayfabEvent("GamePlay" + name, new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Label, label), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Value, val));
    }

    public static void EndSession()
    {
        ga.StopSession();
    }

    public static void LogAd(string name, string label = "NONE", long val = 0L)
    {
        ga.LogEvent("Ad", name, label, val);
        // Same pattern as LogGamePlay, with the PlayFab event name prefixed by "Ad".
        LogPlayfabEvent("Ad" + name, new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Label, label), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Value, val));
    }

    public static void LogError(string message, string stack)
    {
        // Reported to the tracker as a non-fatal exception.
        ga.LogException(message, false);
        LogPlayfabEvent("Error", new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.Message, message), new KeyValuePair<PlayFabEventField, object>(PlayFabEventField.StackTrace, stack));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unhooks the log handler so Unity's static log event no longer calls into this destroyed
        // object.
        Application.logMessageReceived -= ApplicationOnLogMessageReceived;
    }
}
