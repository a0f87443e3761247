using System;
using UnityEngine;

/// <summary>
/// The tournament platform's entry; the platform is not part of this game, so it reports itself disabled.
/// </summary>
public class GumblerPlatformManager : Singleton<GumblerPlatformManager>
{
    public Action<bool> OnEnabledChanged;

    public bool IsEnabled
    {
        get { return false; }
    }

    public bool IsMatchActive
    {
        get { return false; }
    }

    public void GumblerButtonOnClick()
    {
        Debug.Log("The tournament platform is not available");
    }
}
