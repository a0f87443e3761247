using Assets.Scripts.CoreUI.Windows;
using Assets.Scripts.Tools.Localization;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Whether the game runs without the server, the keys of the copies it keeps for that, and the offline message.
    /// </summary>
    public static class OfflineManager
    {
        public enum DataSetKey
        {
            UserProfile,
            InitData,
            ShopCatalog,
            BasicStore
        }

        public static bool OfflineMode;

        /// <summary>
        /// Shows the offline message; unless forced, not over an offline message already showing.
        /// </summary>
        public static void ShowOfflineWindow(bool force)
        {
            var window = WindowManager.instance.GetWindow<WindowMessage>();
            if (!force && window.gameObject.activeSelf && window.Title == LocalizationService.Instance.Get("Window.Offline.Title"))
            {
                return;
            }
            window.InitializeAndShow(LocalizationService.Instance.Get("Window.Offline.Title"), LocalizationService.Instance.Get("Window.Offline.Desc"), null, "OK");
        }
    }
}
