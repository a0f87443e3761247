using System;
using System.Collections;
using Assets.Scripts.Managers;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The gameplay's hooks for the menus and the overlay: the kick context, starting (and paying for), pausing and resuming the play, and
/// a notice for every point collected.
/// </summary>
public class GameController : Singleton<GameController>
{
    public KickAnimContext DefaultKickAnimController;
    public Action onPointCollected;

    private Coroutine pause;

    private void Start()
    {
        DefaultKickAnimController.CollectPoint += perfect =>
        {
            if (onPointCollected != null)
            {
                onPointCollected();
            }
        };
    }

    /// <summary>
    /// Starts the round; while energy is active the round costs its energy, on the server too when online.
    /// </summary>
    public void StartKicking()
    {
        var inventory = UserProfileManager.instance.CurrentUser.Inventory;
        if (inventory.EnergyActive)
        {
            var cost = InitDataManager.instance.initData.gameConfig.EnergyGameCost;
            inventory.Energy -= cost;
            if (!OfflineManager.OfflineMode)
            {
                var request = new SubtractUserVirtualCurrencyRequest { VirtualCurrency = "EN", Amount = cost };
                PlayFabClientAPI.SubtractUserVirtualCurrency(request, null, PlayFabCalls.OnPlayFabCallbackError);
            }
        }
        Debug.Log("Kicking started");
    }

    /// <summary>
    /// Sets the time scale once focusTime has passed.
    /// </summary>
    public void PauseGame(float timeScale, float focusTime)
    {
        pause = StartCoroutine(Pause(timeScale, focusTime));
    }

    private IEnumerator Pause(float timeScale, float focusTime)
    {
        yield return new WaitForSeconds(focusTime);
        Time.timeScale = timeScale;
    }

    public void ResumeGame()
    {
        if (pause != null)
        {
            StopCoroutine(pause);
        }
        Time.timeScale = 1f;
    }
}
