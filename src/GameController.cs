using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay's hooks for the menus and the overlay: the kick context, starting, pausing and resuming the play, and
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

    public void StartKicking()
    {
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
