/*
 * Drives the main menu screen. It exposes bindable state (visibility flags, countdown strings,
 * inventory) and button handlers that open windows or switch game state. Start subscribes to user,
 * init-data, promotion, window, game-state and Gumbler events. Update does nothing until both
 * OnCurrentUserInitialize and OnInitDataDownloaded have run; after that it refreshes the
 * promotion, video gift, starter pack and arena countdowns every frame. Arena enablement needs
 * data from both callbacks, so whichever runs second applies the joined-contest check. Each
 * countdown string is rebuilt only when the whole number of remaining seconds changes.
 */
using System;
using System.Collections;

using Assets.Scripts.Advertising;
using Assets.Scripts.Advertising.Fyber;
using Assets.Scripts.CoreUI.Databinding;
using Assets.Scripts.CoreUI.Windows;
using Assets.Scripts.Items;
using Assets.Scripts.Levels;
using Assets.Scripts.Managers;
using Assets.Scripts.Tools;
using Assets.Scripts.Tools.Localization;
using Assets.Scripts.User;

using Core.InitData;

using Foundation;
using Foundation.Databinding;

using ZenleRix;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class MainMenuUI : ObservableBehaviour
{

    #region properties
    private bool isFacebookPromoAvailable;
    public bool IsFacebookPromoAvailable
    {
        get { return isFacebookPromoAvailable; }
        set
        {
            isFacebookPromoAvailable = value;
            NotifyProperty("IsFacebookPromoAvailable", value);
        }
    }
    
    private bool recordToggle;
    public bool RecordToggle
    {
        get { return recordToggle; }
        set
        {
            // The setter writes the value into the current user's settings before storing it, so
            // CurrentUser must exist whenever this is assigned, including from the UI toggle.
            Singleton<UserProfileManager>.instance.CurrentUser.Settings.Recording = value;
            recordToggle = value;
            NotifyProperty("RecordToggle", value);
            
        }
    }
    
    private UserProfileInventory inventory;
    
    public UserProfileInventory Inventory
    {
        get { return inventory; }
        set
        {
            inventory = value;
            NotifyProperty("Inventory", value);
        }
    }
    
    private bool recordToggleIsVisible;
    public bool RecordToggleIsVisible
    {
        get { return this.recordToggleIsVisible; }
        set
        {
            this.recordToggleIsVisible = value;
            NotifyProperty("RecordToggleIsVisible", value);
        }
    }
    
    private bool bottomPanelIsVisible;
    public bool BottomPanelIsVisible
    {
        get { return bottomPanelIsVisible; }
        set
        {
            bottomPanelIsVisible = value;
            NotifyProperty("BottomPanelIsVisible", value);
        }
    }

    private PromotionConfig activePromotion;
    
    public PromotionConfig ActivePromotion
    {
        get { return activePromotion; }
        set
        {
            activePromotion = value;
            NotifyProperty("ActivePromotion", value);
        }
    }
    
    private string promotionTimeLeft;
    
    public string PromotionTimeLeft
    {
        get { return promotionTimeLeft; }
        set
        {
            promotionTimeLeft = value;
            NotifyProperty("PromotionTimeLeft", value);
        }
    }

    private string arenaTimeLeft;
    public string ArenaTimeLeft
    {
        get { return this.arenaTimeLeft; }
        set
        {
            this.arenaTimeLeft = value;
            NotifyProperty("ArenaTimeLeft", value);
        }
    }

    private bool hasArenaNotification;
    public bool HasArenaNotification
    {
        get { return this.hasArenaNotification; }
        set
        {
            this.hasArenaNotification = value;
            NotifyProperty("HasArenaNotification", value);
        }
    }

    private string starterPackTimeLeft;
    public string StarterPackTimeLeft
    {
        get { return starterPackTimeLeft; }
        set
        {
            starterPackTimeLeft = value;
            NotifyProperty("StarterPackTimeLeft", value);
        }
    }

    private bool showVideoTimeLeft;
    public bool ShowVideoTimeLeft
    {
        get { return showVideoTimeLeft; }
        set
        {
            showVideoTimeLeft = value;
            NotifyProperty("ShowVideoTimeLeft", value);
        }
    }

    private string videoTimeLeft;

    public string VideoTimeLeft
    {
        get { return videoTimeLeft; }
        set
        {
            videoTimeLeft = value;
            NotifyProperty("VideoTimeLeft", value);
        }
    }

    private bool isVideoAvailable;

    public bool IsVideoAvailable
    {
        get { return isVideoAvailable; }
        set
        {
            isVideoAvailable = value;
            NotifyProperty("IsVideoAvailable", value);
        }
    }

    private bool isBumblerButtonVisible;
    public bool IsBumblerButtonVisible
    {
        get { return this.isBumblerButtonVisible; }
        set { this.isBumblerButtonVisible = value; NotifyProperty("IsBumblerButtonVisible", value);  }
    }

    public bool ShowAdButton
    {
        get
        {
            // Because && binds tighter than ||, this reads as (!IsVideoAvailable) ||
            // (IsVideoAvailable && ad cached) || editor. The button shows while the gift is on
            // cooldown. Once the gift is due, it shows only if AdManager reports a cached video,
            // or in the editor. It has no setter, so RefreshVideoAd notifies it by hand.
            return !IsVideoAvailable
                   || IsVideoAvailable // if video is here, show the button only if ad video was cached
                   && AdManager.instance.IsVideoAvailable
                   || Application.isEditor
                ;
        }
        
    }
    
    private bool promotionIsAvailable;

    public bool PromotionIsAvailable
    {
        get { return promotionIsAvailable; }
        set
        {
            promotionIsAvailable = value;
            NotifyProperty("PromotionIsAvailable", promotionIsAvailable);
        }
    }
    
    private bool arenaIsEnabled;

    public bool ArenaIsEnabled
    {
        get { return arenaIsEnabled; }
        set
        {
            arenaIsEnabled = value;
            NotifyProperty("ArenaIsEnabled", arenaIsEnabled);
        }
    }
    
    private bool arenaIsActive;

    public bool ArenaIsActive
    {
        get { return arenaIsActive; }
        set
        {
            // Notifies only on a real change, because RefreshArena assigns this every frame while
            // the arena is enabled.
            if (arenaIsActive != value)
            {
                arenaIsActive = value;
                NotifyProperty("ArenaIsActive", arenaIsActive);
            }
        }
    }
    
    private bool starterPackIsAvailable;

    public bool StarterPackIsAvailable
    {
        get { return starterPackIsAvailable; }
        set
        {
            starterPackIsAvailable = value;
            NotifyProperty("StarterPackIsAvailable", starterPackIsAvailable);
        }
    }

    private bool isRecording;
    public bool IsRecording
    {
        get { return this.isRecording; }
        set
        {
            this.isRecording = value;
            NotifyProperty("IsRecording", value);
        }
    }

    private bool tapHintVisible;
    public bool TapHintVisible
    {
        get { return this.tapHintVisible; }
        set { this.tapHintVisible = value; NotifyProperty("TapHintVisible", value); }
    }
    
    public bool IsOfflineMode
    {
        get { return OfflineManager.OfflineMode; }
    }

    #endregion
    


    /// <summary>
    /// Both readiness flags gate Update; each one also tells the other callback whether to apply
    /// the joined-contest check.
    /// </summary>
    private bool isUserInitialized;
    private bool isInitDataDownloaded;
    private bool isPromotionVisible;
    private bool showingTapHint;
    /// <summary>
    /// These hold the last whole-second countdown value shown, so each string is rebuilt at most
    /// once per second instead of every frame; they start at 0.
    /// </summary>
    private int lastTotalVideoSeconds;
    private int lastTotalPromotionSeconds;
    private int lastTotalStarterPackSeconds;
    private int freeGiftIntervalInMinutes;
    private DateTime starterPackFirstTime;

    #region USER
    
    public LayoutElement ButtonArea;
    /// <summary>
    /// Makes sure ButtonArea shrinks by 100 only once after the arena ends, even though
    /// RefreshArena keeps running while the arena stays enabled.
    /// </summary>
    private bool wasButtonAreaResized = false;

    public void Start()
    {
        // Until both of these callbacks have fired, Update returns immediately.
        UserProfileManager.instance.OnCurrentUserInitialize += OnCurrentUserInitialize;
        InitDataManager.instance.OnInitDataDownloaded += OnInitDataDownloaded;

        PromotionManager.instance.OnPromotionActivate += ActivatePromotion;
        WindowManager.instance.onWindowVisibilityChanged += WindowVisibilityChanged;
        GameStateManager.instance.onStateChanged += (o) =>
        {
            // Clearing both flags on return to the menu lets the next Update with no open windows
            // schedule a new hint.
            if (o == GameStateType.MainMenu)
            {
                showingTapHint = false;
                TapHintVisible = false;
            }
        };
        GumblerPlatformManager.instance.OnEnabledChanged += delegate(bool isEnabled)
        {
            this.IsBumblerButtonVisible = isEnabled;
        };

        // The handler above only covers later changes, so the current value is read once here.
        this.IsBumblerButtonVisible = GumblerPlatformManager.instance.IsEnabled;

        BottomPanelIsVisible = true;
        // Starts false so RefreshArena does nothing until OnInitDataDownloaded computes the real
        // value.
        ArenaIsEnabled = false;
        InitializeRecording();
    }

    public void InitializeRecording()
    {
        RegisterReplayEvents();
        UnityReplayKit.Instance.Started = RecordingStarted;
        UnityReplayKit.Instance.Stopped = RecordingStopped;
        // The record toggle is shown only while Everyplay reports it is ready to record.
        Everyplay.ReadyForRecording += delegate(bool b)
        {
            RecordToggleIsVisible = b;
        };
    }        
    public void OnCurrentUserInitialize(UserProfile userProfile)
    {
        Inventory = userProfile.Inventory;
        RecordToggle = userProfile.Settings.Recording;
        // This is the initial value only; later purchases arrive through Settings_OnBindingUpdate.
        StarterPackIsAvailable = !userProfile.Settings.StarterPackBought;
        userProfile.Settings.OnBindingUpdate += Settings_OnBindingUpdate;

        // RefreshStarterPack treats this stored time as the deadline: the pack stays offered while
        // the time lies in the future.
        starterPackFirstTime = UserProfileManager.instance.CurrentUser.Settings.StarterPackFirstTime;
        // This reads initData even when OnInitDataDownloaded has not fired yet, so initData must
        // already be set when the user initializes.
        freeGiftIntervalInMinutes = InitDataManager.instance.initData.gameConfig.FreeGiftIntervalInMinutes;
        // If init data arrived first and the arena has already ended, the button stays only for
        // players who joined. Example: enabled true and joined false gives false after &=.
        if (isInitDataDownloaded && !ArenaIsActive)
        {
            ArenaIsEnabled &= userProfile.Data.JoinedCurrentArenaContest;
        }

        // Set last, so Update starts only after every field above is filled.
        isUserInitialized = true;
    }

    public void OnInitDataDownloaded(InitData initData)
    {
        IsFacebookPromoAvailable = initData.gameConfig.IsFacebookPromoAvailable;
        
        var arenaConfig = InitDataManager.instance.initData.arenaData;
        // The arena needs all of the following: the config flag, online mode, a start time already
        // reached, and a player absent from the excluded list. CurrentUser must exist here even if
        // its init callback has not fired yet.
        ArenaIsEnabled = arenaConfig.IsEnabled && !OfflineManager.OfflineMode && arenaConfig.StartTimeUTC <= System.DateTime.UtcNow
                         && !arenaConfig.ExcludedPlayers.Contains(UserProfileManager.instance.CurrentUser.PlayFabId);
        // ArenaButonOnClick writes this key with DateTime.ToString. A missing key falls back to
        // MinValue's string, which parses to MinValue, so the comparisons below are true and the
        // badge shows.
        var lastTimeSeen = System.DateTime.Parse(UnityEngine.PlayerPrefs.GetString("AreaLastTimeSeen", System.DateTime.MinValue.ToString()));
        var timeLeft = arenaConfig.EndTimeUTC - System.DateTime.UtcNow;
        // Exactly zero seconds left still counts as active.
        ArenaIsActive = timeLeft.TotalSeconds >= 0.0;
        
        // While the arena runs, the badge shows if the player has not opened it since it started.
        // After it ends, the badge shows if the player has not opened it since the end. Example:
        // start 10:00, end 12:00, last seen 11:00. At 11:30 there is no badge; at 12:30 the badge
        // shows.
        if (ArenaIsActive)
        {
            HasArenaNotification = lastTimeSeen < arenaConfig.StartTimeUTC;
        }
        else
        {
            HasArenaNotification = lastTimeSeen < arenaConfig.EndTimeUTC;
        }

        Debug.Log(string.Format("[Arena] Enabled: {0}, Is Active: {1}, show notification: {2}",
            ArenaIsEnabled, ArenaIsActive, HasArenaNotification));

        // Mirrors the check in OnCurrentUserInitialize for the case where the user initialized
        // first.
        if (isUserInitialized && !ArenaIsActive)
        {
            ArenaIsEnabled &= UserProfileManager.instance.CurrentUser.Data.JoinedCurrentArenaContest;
        }
        isInitDataDownloaded = true;
    }

    void Settings_OnBindingUpdate(ObservableMessage obj)
    {
        // Only the StarterPackBought setting matters here; its value must be a boxed bool for the
        // cast to succeed.
        if (obj.Name == "StarterPackBought")
            StarterPackIsAvailable = !(bool)obj.Value;
    }

    /// <summary>
    /// Every activation replaces the active promotion and its availability. isPromotionVisible is
    /// private and is only ever set to true, so just the first activation starts the auto-open
    /// coroutine.
    /// </summary>
    public void ActivatePromotion(PromotionConfig promotionConfig)
    {
        ActivePromotion = promotionConfig;
        PromotionIsAvailable = !promotionConfig.Item.Owned;
 
        if (!isPromotionVisible)
        {
            isPromotionVisible = true;
            StartCoroutine(WaitForPromotionPriceLoaded(promotionConfig));
        }
    }

    /// <summary>
    /// For HCItem promotions, this waits until the price is loaded and the game is in the main
    /// menu. Other items open at once. PromotionButtonOnClick opens nothing while any window is
    /// showing, so the auto-open can be dropped.
    /// </summary>
    public IEnumerator WaitForPromotionPriceLoaded(PromotionConfig promotionConfig)
    {
        if (promotionConfig.Item is HCItem)
        {
            var hcItem = (HCItem)promotionConfig.Item;
            Debug.Log("Waiting for promotion price initialization... ");
            yield return new WaitWhile(() => !hcItem.PriceLoaded);

            // also wait in case if lock boosters (wait until window become visible)
            yield return new WaitWhile(() => !(GameStateManager.Current.Type == GameStateType.MainMenu));
        }

        PromotionButtonOnClick();
    }

    public void WindowVisibilityChanged(Type type, bool isVisible)
    {
        // The bottom panel hides while the shop window is visible and returns when it closes;
        // other window types are ignored.
        if (type == typeof(WindowShop))
        {
            BottomPanelIsVisible = !isVisible;
        }
    }

    public void Update()
    {
        if (!isUserInitialized || !isInitDataDownloaded)
        {
            return;
        }

        RefreshPromotion();
        RefreshVideoAd();
        RefreshStarterPack();
        RefreshArena();
        // showingTapHint is set before the coroutine starts, so later frames do not launch a
        // second hint while the first is still in its delay.
        if (!TapHintVisible && !showingTapHint)
        {
            if (GameStateManager.Current.Type == GameStateType.MainMenu
                && WindowManager.instance.WindowCount == 0)
            {
                showingTapHint = true;
                StartCoroutine(ShowTapHint());
            }
        }
    }

    public IEnumerator ShowTapHint()
    {
        // Random.value lies in [0,1], so the delay is 3 to 6 seconds. Menu and window state are
        // not checked during this delay.
        yield return new WaitForSeconds(Random.value * 3.0f + 3.0f);

        const float kTimeToHideTapHint = 3.0f;
        float time = 0.0f;
        // Shows the hint for about 3 seconds of frame time, about 180 iterations at 60 fps. It
        // checks state after each frame and hides the hint at once if the menu is left or a window
        // opens.
        while (time < kTimeToHideTapHint)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            if (GameStateManager.Current.Type != GameStateType.MainMenu
                || WindowManager.instance.WindowCount != 0)
            {
                TapHintVisible = false;
                showingTapHint = false;
                yield break;
            }
            // Assigned only once, to avoid a notification on every frame.
            if (!TapHintVisible)
            {
                TapHintVisible = true;
            }
        }

        // Clearing both flags lets Update schedule the next hint, so while idle in the menu the
        // hint repeats every 6 to 9 seconds.
        TapHintVisible = false;
        this.showingTapHint = false;
    }

    public void RefreshVideoAd()
    {
        // The elapsed time since the last gift is turned into the remaining cooldown. Example:
        // with a 30 minute interval, a gift taken 20 minutes ago leaves 10 minutes. A gift taken
        // 45 minutes ago gives -15 minutes, which means the gift is available.
        var timeLeft = DateTime.UtcNow - UserProfileManager.instance.CurrentUser.Settings.GiftReceivedLastTime;

        // time interval
        timeLeft = TimeSpan.FromMinutes(freeGiftIntervalInMinutes) - timeLeft;
        if (timeLeft.TotalSeconds <= 0)
        {
            // This transition runs once. The countdown is hidden and ShowAdButton is notified,
            // because it is computed and never notifies itself.
            if (!IsVideoAvailable)
            {
                IsVideoAvailable = true;
                ShowVideoTimeLeft = false;
                NotifyProperty("ShowAdButton", ShowAdButton);
            }
        }
        else
        {
            if (IsVideoAvailable)
            {
                IsVideoAvailable = false;
            }
            
            // The cast truncates, so 9.7 seconds and 9.2 seconds both show as 9, and the string
            // changes once per second.
            if ((int)timeLeft.TotalSeconds != lastTotalVideoSeconds)
            {
                this.VideoTimeLeft = TimeSpanStringConverter.ToCustomString(timeLeft);
                lastTotalVideoSeconds = (int)timeLeft.TotalSeconds;
                
                if (!ShowVideoTimeLeft)
                {
                    ShowVideoTimeLeft = true;
                }
            }
        }
    }
    
     /// <summary>
     /// Once PromotionIsAvailable is false, this returns early until ActivatePromotion sets it
     /// again. Ownership is checked before expiry, so a bought item hides the button even with time
     /// left.
     /// </summary>
     public void RefreshPromotion()
    {
        if (!PromotionIsAvailable)
        {
            return;
        }

        if (this.ActivePromotion.Item.Owned)
        {
            if (this.PromotionIsAvailable)
            {
                PromotionIsAvailable = false;
            }
            return;
        }
        
        var timeLeft = ActivePromotion.End - System.DateTime.UtcNow;
        if (timeLeft.TotalSeconds <= 0)
        {
            if (this.PromotionIsAvailable)
            {
                PromotionIsAvailable = false;
            }
        }
        else
        {
            if ((int)timeLeft.TotalSeconds != lastTotalPromotionSeconds)
            {
                PromotionTimeLeft = TimeSpanStringConverter.ToCustomString(timeLeft);
                lastTotalPromotionSeconds = (int) timeLeft.TotalSeconds;
            }
        }
    }
     
     /// <summary>
     /// Each frame while the arena is enabled, this recomputes whether it is active and formats its
     /// time left. After the end, it shrinks ButtonArea (which must be assigned) a single time. It
     /// disables the button for players who did not join; joined players keep it, and ArenaTimeLeft
     /// stops updating.
     /// </summary>
     public void RefreshArena()
     {
         if (!ArenaIsEnabled)
         {
             return;
         }
         
         var arenaConfig = InitDataManager.instance.initData.arenaData;
         var timeLeft = arenaConfig.EndTimeUTC - System.DateTime.UtcNow;
         ArenaIsActive = timeLeft.TotalSeconds >= 0.0;
         
         if (ArenaIsActive)
         {
             ArenaTimeLeft = ArenaConfig.GetArenaTimeLeft(timeLeft, true);
         }
         else if (!wasButtonAreaResized)
         {
             wasButtonAreaResized = true;
             ButtonArea.preferredHeight -= 100f;
             
             var userProfile = UserProfileManager.instance.CurrentUser;
             var joinedArena = userProfile.Data.JoinedCurrentArenaContest;
             if (!joinedArena)
             {
                 ArenaIsEnabled = false;
             }
         }
     }

     /// <summary>
     /// Counts down to starterPackFirstTime. When that time passes, availability is cleared, and
     /// the method returns early until something sets StarterPackIsAvailable again.
     /// </summary>
     public void RefreshStarterPack()
    {
        if (!StarterPackIsAvailable) return;
    
        var timeLeft = starterPackFirstTime - DateTime.UtcNow;
        if (timeLeft.TotalSeconds <= 0)
        {
            StarterPackIsAvailable = false;
            return;
        }
        if ((int) timeLeft.TotalSeconds != lastTotalStarterPackSeconds)
        {
            StarterPackTimeLeft = TimeSpanStringConverter.ToCustomString(timeLeft);
            lastTotalStarterPackSeconds =(int) timeLeft.TotalSeconds;
        }
    }

    private void RecordingStopped()
    {
        IsRecording = false;
    }

    private void RecordingStarted()
    {
        IsRecording = true;
    }

    #endregion

    #region RECORDING

    /// <summary>
    /// Only subscribes Everyplay's start and stop events to the log handlers below.
    /// </summary>
    public void RegisterReplayEvents()
    {
        EveryPlayEvents();
    }

    public void RecordButtonOnClick()
    {
        EveryPlayClick();
    }

    private void EveryPlayEvents()
    {
        Everyplay.RecordingStarted += EveryplayOnRecordingStarted; 
        Everyplay.RecordingStopped += EveryplayOnRecordingStopped;
    }

    private void EveryplayOnRecordingStopped()
    {
        Debug.Log("Ended recording!");
    }

    private void EveryplayOnRecordingStarted()
    {
        Debug.Log("Started recording!");
    }

    private void EveryPlayClick()
    {
        // Stopping a recording also logs an analytics event and opens the sharing modal. Starting
        // requires Everyplay to report readiness; otherwise nothing happens beyond a log.
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
            AnalyticsManager.LogGamePlay("VideoTaken", "NONE");
            Everyplay.ShowSharingModal();
        }
        else if (Everyplay.IsReadyForRecording())
        {
            Everyplay.StartRecording();
        }
        else
        {
            Debug.Log("Not ready for recording!");
        }
    }
    #endregion

    #region MainMenuUI

    public void AchievementsButtonOnClick()
    {   
        WindowManager.instance.ShowWindow<WindowAchievements>();
    }

    public void CurrencyButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowHCShop>();
    }

    public void DailyRewardButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowDailyReward>();
    }

    public void DebugButtonOnClick()
    {
        GameController.instance.DefaultKickAnimController.IsDebug = !GameController.instance.DefaultKickAnimController.IsDebug;
    }

    public void FacebookLogInButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowFacebook>();
    }

    public void OfferButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowOffer>();
    }

    public void OfflineButtonOnClick()
    {
        WindowManager.instance.GetWindow<WindowMessage>()
            .InitializeAndShow(LocalizationService.Instance.Get("Window.Offline.Title"),
                LocalizationService.Instance.Get("Window.Offline.Desc"), null, "OK");
    }

    public void PlayButtonOnClick()
    {
        var windowLevelUp = WindowManager.instance.GetWindow<WindowLevelUp>();
        // Ignores taps while the level-up window is active.
        if (windowLevelUp.gameObject.activeSelf) return;
        var gameConfig = InitDataManager.instance.initData.gameConfig;
        // Energy is checked only when the energy system is active. Example: energy 2 against a
        // cost of 5 opens the refill window instead of playing.
        if (Inventory.EnergyActive && Inventory.Energy < gameConfig.EnergyGameCost)
        {
            WindowManager.instance.ShowWindow<WindowRefillEnergy>();
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlayEnergy_Depleted();
            }
        }
        else
        {
            // The game goes straight into gameplay when offline, when the player is below
            // ExpBoostStartLevel, or during an active Gumbler match. Otherwise it goes to
            // BeforePlayingGameplay.
            if (OfflineManager.OfflineMode
                || UserProfileManager.instance.CurrentUser.Data.Level < InitDataManager.instance.initData.gameConfig.ExpBoostStartLevel
                || GumblerPlatformManager.instance.IsMatchActive)
            {
                GameStateManager.GoToState(GameStateType.PlayingGameplay);
                GameController.instance.StartKicking();
            }
            else
            {
                GameStateManager.GoToState(GameStateType.BeforePlayingGameplay);
            }
        }
    }

    public void PromotionButtonOnClick()
    {
        // Opens the promotion window with false only when no other window is showing;
        // StarterPackButtonOnClick opens the same window with true unconditionally.
        if (WindowManager.instance.WindowCount == 0)
        {
            WindowManager.instance.GetWindow<WindowPromotion>().InitializeAndShow(false);
        }
    }

    public void RankingButtonOnClick()
    {
        // A blank display name opens name entry first, handing it the ranking window.
        if (UserProfileManager.instance.CurrentUser.DisplayName.IsNullOrWhiteSpace())
        {
            WindowManager.instance.GetWindow<WindowEnterName>().Show(WindowManager.instance.GetWindow<WindowRanking>());
        }
        else
        {
            WindowManager.instance.ShowWindow<WindowRanking>();
        }

    }
    public void RateUsButtonOnClick()
    {
        if (InitDataManager.StoreLinkAvailable)
        {
            WindowManager.instance.ShowWindow<WindowRateUs>();
        }
    }

    public void GumblerButtonOnClick()
    {
        GumblerPlatformManager.instance.GumblerButtonOnClick();
    }

    public void SettingsButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowSettings>();
    }

    public void ShopButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowShop>();
    }

    public void StarterPackButtonOnClick()
    {
        WindowManager.instance.GetWindow<WindowPromotion>().InitializeAndShow(true);
    }

    public void TakePictureButtonOnClick()
    {
        Debug.Log("Take Picture Button On Click - not implemented");
    }

    public void FbContestButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowFacebookPromo>();
    }

    public void ArenaButonOnClick()
    {
        // Stores the time that OnInitDataDownloaded later parses to decide the badge, then clears
        // the badge right away.
        PlayerPrefs.SetString("AreaLastTimeSeen", DateTime.UtcNow.ToString());
        HasArenaNotification = false;

        var userProfile = UserProfileManager.instance.CurrentUser;
        var joinedArena = userProfile.Data.JoinedCurrentArenaContest;
        if (joinedArena)
        {
            WindowManager.instance.ShowWindow<WindowArenaLeaderboards>();
        }
        else
        {
            WindowManager.instance.ShowWindow<WindowArenaJoin>();
        }
    }

    public void WatchAdButtonOnClick()
    {
        // Does nothing while the gift is on cooldown; if no ad is cached, a message window opens
        // instead.
        if (!IsVideoAvailable) return;

        if (AdManager.instance.IsVideoAvailable)
        {
            AdManager.instance.ShowVideo(AdPlacement.Video_Gift,
                OnSuccessVideo, OnFailVideo);
        }
        else
        {
            WindowManager.instance.GetWindow<WindowMessage>()
                .InitializeAndShow(LocalizationService.Instance.Get("AdNotAvailable"), string.Empty);
        }
    }

    public void OnSuccessVideo()
    {
        // Resetting the gift time makes RefreshVideoAd start a new freeGiftIntervalInMinutes
        // cooldown on the next frame.
        UserProfileManager.instance.CurrentUser.Settings.GiftReceivedLastTime = System.DateTime.UtcNow;
        WindowManager.instance.ShowWindow<WindowVideoAd>();
    }

    public void OnFailVideo()
    {
        // The gift time is left unchanged, so the player can try again at once.
        Debug.Log("You haven't watched full video!");
    }

    #endregion

    #region TEST BUTTONS

    public void TestNotEnoughCoinsButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowNotEnoughCoins>();
    }

    public void TestAchievementButtonOnClick()
    {
        WindowManager.instance.ShowWindow<WindowAchievementUnlocked>();
    }

    public void TestWindowItemShop()
    {
        WindowManager.instance.ShowWindow<WindowItemShop>(); 
    }

    public void TestWindowCounter()
    {
        WindowManager.instance.GetWindow<WindowCounter>().InitializeAndShow(3);
    }

    public void TestWindowResultButtonOnClick()
    {
        // Builds a fake end-game response from the Test_ inspector fields so the result window can
        // be opened without playing.
        var response = new PlayFabEndGameRequest.PlayFabEndGameResponse();
        response.Request = new PlayFabEndGameRequest();
        response.Request.Specials = 9999;
        response.Request.Style = 9999;
        response.Request.Bounces  = 9999;
        response.Request.LvlMulti = 15;
        response.Request.MaxCombo = 9999;
        response.Experience = Test_CurExp;
        response.CoinReward = 0;
        response.LastExperience = Test_LastExp;
        response.LastLevel = Test_LastLevel;
        response.Level = Test_Level;
        response.Score = 9999;
        
        WindowManager.instance.GetWindow<WindowResult>().InitializeAndShow(response);
    }

    public void TestClaimDailyChallenge()
    {
        DailyChallengeManager.instance.ClaimDailyChallenge();
    }

    public void TestGetDailyChallenge()
    {
        DailyChallengeManager.instance.GetDailyChallenge();
    }
    
    public void TestWindowEnterName()
    {
        WindowManager.instance.GetWindow<WindowEnterName>().Show(WindowManager.instance.GetWindow<WindowRanking>());
    }

    public void TestLevelUpButtonOnClick()
    {
        WindowManager.instance.GetWindow<WindowLevelUp>().InitializeAndShow(CurrentLevel);
    }

    /// <summary>
    /// Inspector values used only by the test buttons above.
    /// </summary>
    public int Test_LastExp = 5;
    public int Test_CurExp = 5;
    public int Test_LastLevel = 5;
    public int Test_Level = 5;

    public int CurrentLevel = 2;


    #endregion

    #region Debug 
    // This encode debug to know how to change between recognition modes, and between parry methods.
    private string inputMethodString;
    
    /// <summary>
    /// The private setter means only OnChangeInputMethod updates this label.
    /// </summary>
    public string InputMethodString { get { return this.inputMethodString; } private set { this.inputMethodString = value; this.NotifyProperty("InputMethodString", this.InputMethodString); } }
    private string modeString;
    
    public string ModeChangeString { get { return this.modeString; } private set { this.modeString = value; this.NotifyProperty("ModeChangeString", this.ModeChangeString); } }
    
    private const string inputRecognizeSide = "Recognize side";
    private const string inputNoSideRecognition = "No side recognition";
    
    private const string modeClickBeforeKick = "Click before kick";
    private const string modeClickWhenKick = "Click when kick";


    public void OnChangeInputMethod()
    {
        // Flips side recognition on InputManager and shows the label that matches the new value.
        var recognition = !InputManager.instance.isSideRecognition;
        InputManager.instance.isSideRecognition = recognition;
        if (recognition)
        {
            this.InputMethodString = MainMenuUI.inputRecognizeSide;
        }
        else
        {
            this.InputMethodString = MainMenuUI.inputNoSideRecognition;
        }
    }
    #endregion

}
