/*
 * Singleton wrapper whose GetValue returns LocalizationService's text, or the key when it is
 * missing.
 */
using Assets.Scripts.Tools.Localization;

public class LocalizationManager : Singleton<LocalizationManager>
{
    public string GetValue(string key)
    {
        return LocalizationService.Instance.Get(key);
    }
}
