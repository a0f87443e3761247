/*
 * Shows one-time tutorial hints during play and pauses the game until the player dismisses them.
 * FireHint checks the match, tutorial and per-hint flags, places the tap and hint overlays on the
 * canvas, sets the text and pauses the game. UseHint, hooked to circle clicks, resumes the game
 * and hides the hint. The isInit flag allows one active hint at a time, and the per-hint used
 * flags live in the current user's settings, so a hint that has shown is skipped until ResetHint
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.User;
using CynoDor.TPSprototype.Core.InitData;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : SingletonObservableBehaviour<TutorialManager>
{
    
    /// <summary>
    /// Replaced from the user profile whenever the user-initialize event fires; every hint-state
    /// property below reads it, so it must be set before FireHint or those properties run.
    /// </summary>
    public UserProfileSettings Settings;

    /// <summary>
    /// Set only when a hint actually shows; early returns leave the previous value.
    /// </summary>
    public TutorialState currentState;

    private Vector3 tapOffset;
    private Vector3 hintOffset;
    private string hintText;
    private bool hintIsVisible;
    private bool clickIsLocked;

    /// <summary>
    /// True while a hint is showing; FireHint refuses new hints until UseHint clears it.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Counts NormalCircle calls for the lifetime of this object; it is not persisted or reset
    /// here.
    /// </summary>
    public int NormalCircles;

    #region Properties

    /// <summary>
    /// Each observable setter stores the value, then passes its name and new value to
    /// NotifyProperty.
    /// </summary>
    public Vector3 TapOffset
    {
        get { return tapOffset; }
        set
        {
            tapOffset = value;
            NotifyProperty("TapOffset", value);
        }
    }

    public Vector3 HintOffset
    {
        get { return hintOffset; }
        set
        {
            hintOffset = value;
            NotifyProperty("HintOffset", value);
        }
    }

    public string HintText
    {
        get { return hintText; }
        set
        {
            hintText = value;
            NotifyProperty("HintText", value);
        }
    }

    public bool HintIsVisible
    {
        get { return hintIsVisible; }
        set
        {
            hintIsVisible = value;
            NotifyProperty("HintIsVisible", value);
        }
    }

    public bool ClickIsLocked
    {
        get { return clickIsLocked; }
        set
        {
            clickIsLocked = value;
        }
    }

    #endregion

    private void Start()
    {
        Singleton<UserProfileManager>.instance.OnCurrentUserInitialize += InstanceOnOnCurrentUserInitialize;
    }

    private void InstanceOnOnCurrentUserInitialize(UserProfile userProfile)
    {
        Settings = userProfile.Settings;
    }
    #region HintStates

    /// <summary>
    /// Each used flag reads and writes a value in the user's settings, so setting it changes the
    /// profile's state rather than a local field.
    /// </summary>
    public bool FocusModeUsed
    {
        get { return Settings.FocusModeHint.Value; }
        set { Settings.FocusModeHint.Value = value; }
    }

    public bool NormalCircleUsed
    {
        get { return Settings.NormalCircleHint.Value; }
        set { Settings.NormalCircleHint.Value = value; }
    }

    public bool PerfectCircleUsed
    {
        get { return Settings.PerfectCircleHint.Value; }
        set { Settings.PerfectCircleHint.Value = value; }
    }

    public bool RevivalUsed
    {
        get { return Settings.RevivalHint.Value; }
        set { Settings.RevivalHint.Value = value; }
    }

    public bool TrickModeUsed
    {
        get { return Settings.TrickModeHint.Value; }
        set { Settings.TrickModeHint.Value = value; }
    }

    #endregion

    public bool IsInit
    {
        get { return isInit; }
    }

    public void FireHint(TutorialState state, Vector3 tapAnimationPos = default(Vector3))
    {
        // Guards run in order: no hint during an active match, none while another hint is up, and
        // none when the game config disables tutorials.
        if (Singleton<GumblerPlatformManager>.instance.IsMatchActive)
            return;

        if (isInit)
            return;

        if (!Singleton<InitDataManager>.instance.initData.gameConfig.TutorialEnabled)
            return;

        // Claimed before the switch so a nested FireHint cannot start a second hint; every branch
        // that shows nothing must reset it to false.
        isInit = true;

        float timeScale = Singleton<InitDataManager>.instance.initData.gameConfig.TutorialTimeScale;
        float focusModeTime = 0.000001f;

        Rect canvasRect = (transform as RectTransform).rect;

        // Converts the tap from camera pixels to canvas units; for example, x 540 on a
        // 1080-pixel-wide camera with an 800-wide canvas gives 400.
        TapOffset = new Vector3(
            tapAnimationPos.x / Singleton<CameraController>.instance.ThisCamera.pixelWidth * canvasRect.width,
            tapAnimationPos.y / Singleton<CameraController>.instance.ThisCamera.pixelHeight * canvasRect.height, 0);
        // Taps in the bottom 40% of the screen put the hint half the canvas height up, and other
        // taps put it a quarter up; y 300 of 1000 pixels is 0.3, so the offset is height/2.
        HintOffset = tapAnimationPos.y / Singleton<CameraController>.instance.ThisCamera.pixelHeight <= 0.4
            ? new Vector3(0, canvasRect.height/2f, 0)
            : new Vector3(0, canvasRect.height/4f, 0);

        switch (state)
        {
            case TutorialState.FocusMode:
                if (FocusModeUsed)
                {
                    isInit = false;
                    return;
                }
                FocusModeUsed = true;
                HintText = Singleton<LocalizationManager>.instance.GetValue("Window.Tutorial.Tip6");
                break;
            case TutorialState.NormalCircle:
                // Subscribed on every NormalCircle call; a call that shows no hint removes it again,
                // and UseHint removes it once the hint is used.
                Singleton<InputManager>.instance.OnCircleClicked += UseHint;

                NormalCircles++;
                // Past the configured count the normal hint is dropped for good; with a limit of
                // 3, the fourth call marks it used and tries the perfect-circle hint instead.
                if (NormalCircles > Singleton<InitDataManager>.instance.initData.gameConfig.DisableTutorialAfterNCircles)
                {
                    if (!NormalCircleUsed)
                    {
                        NormalCircleUsed = true;
                    }
                    // Cleared first so the nested call passes its own isInit guard.
                    isInit = false;
                    FireHint(TutorialState.PerfectCircle, tapAnimationPos);
                    // The circle tap also ends the perfect-circle hint, when that one shows.
                    if (!isInit)
                    {
                        Singleton<InputManager>.instance.OnCircleClicked -= UseHint;
                    }
                    return;
                }

                if (NormalCircleUsed)
                {
                    Singleton<InputManager>.instance.OnCircleClicked -= UseHint;
                    isInit = false;
                    return;
                }
                
                HintText = Singleton<LocalizationManager>.instance.GetValue("Window.Tutorial.Tip1");
                timeScale = 0.000001f;
                // The hold time is half the click-availability window; for PerfectCircle it is
                // that window minus half the perfect window, and both cases override the config
                // time scale with a near-freeze.
                focusModeTime = ClickOnKickState.ClickBeforeKickAvailabilityTime / 2f;
                break;
            case TutorialState.PerfectCircle:
                if (PerfectCircleUsed)
                {
                    isInit = false;
                    return;
                }
                PerfectCircleUsed = true;
                HintText = Singleton<LocalizationManager>.instance.GetValue("Window.Tutorial.Tip3");
                timeScale = 0.000001f;
                focusModeTime = ClickOnKickState.ClickBeforeKickAvailabilityTime - ClickOnKickState.ClickBeforeKickPerfect / 2f;
                break;
            case TutorialState.Revival:
                if (RevivalUsed)
                {
                    isInit = false;
                    return;
                }
                RevivalUsed = true;
                HintText = Singleton<LocalizationManager>.instance.GetValue("Revive_Ad_Text");
                break;
            case TutorialState.TrickMode:
                if (TrickModeUsed)
                {
                    isInit = false;
                    return;
                }
                TrickModeUsed = true;
                HintText = Singleton<LocalizationManager>.instance.GetValue("Window.Tutorial.Tip4");
                break;
        }

        // Reached only when a hint will show; the pause below uses the chosen scale and hold time.
        currentState = state;
        
        Debug.Log("Turning on hint : " + state);
        HintIsVisible = true;
        
        Singleton<GameController>.instance.PauseGame(timeScale, focusModeTime);
    }

    /// <summary>
    /// Must be started as a coroutine; it counts real time, so the lock expires even while the time
    /// scale is near zero, and UseHint ignores clicks until then.
    /// </summary>
    public IEnumerator LockClick(float time)
    {
        ClickIsLocked = true;
        var start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
        ClickIsLocked = false;
    }

    /// <summary>
    /// Clears the persisted used flag so FireHint can show that hint again; other values are
    /// ignored.
    /// </summary>
    public void ResetHint(TutorialState state)
    {
        switch (state)
        {
            case TutorialState.FocusMode:
                FocusModeUsed = false;
                break;
            case TutorialState.NormalCircle:
                NormalCircleUsed = false;
                break;
            case TutorialState.PerfectCircle:
                PerfectCircleUsed = false;
                break;
            case TutorialState.Revival:
                RevivalUsed = false;
                break;
            case TutorialState.TrickMode:
                TrickModeUsed = false;
                break;
        }
    }

    public bool GetHintIsUsed(TutorialState state)
    {
        switch (state)
        {
            case TutorialState.FocusMode:
                return FocusModeUsed;
            case TutorialState.NormalCircle:
                return NormalCircleUsed;
            case TutorialState.PerfectCircle:
                return PerfectCircleUsed;
            case TutorialState.Revival:
                return RevivalUsed;
            case TutorialState.TrickMode:
                return TrickModeUsed;
        }
        // Any state outside the five handled counts as unused.
        return false;
    }

    public void UseHint()
    {
        // Clicks during a lock or with no hint showing do nothing and keep the handler subscribed.
        if (ClickIsLocked || !IsInit) return;
        Debug.Log("Using hint");
        // Unsubscribes before resuming so later circle clicks no longer reach this handler; isInit
        // is cleared last, which lets FireHint run again.
        Singleton<InputManager>.instance.OnCircleClicked -= UseHint;
        Singleton<GameController>.instance.ResumeGame();
        HintIsVisible = false;
        isInit = false;
    }
}
