/*
 * Returns the localized text for the "Perfect" key, or the key itself if it is missing.
 */
using Assets.Scripts.Tools.Localization;
using UnityEngine;

public class BackgroundPlayerCanvas : MonoBehaviour
{
    public static string GetPerfectString()
    {
        return LocalizationService.Instance.Get("Perfect");
    }
}
