/*
 * Sends the typed display name to PlayFab. On success it stores the name the server returned on
 * the current user, saves the profile, hides this window and shows the window given to
 * Show(Window), if there is one. Failures go to the shared PlayFab error handler.
 */
using PlayFab;
using PlayFab.ClientModels;

namespace Assets.Scripts.CoreUI.Windows
{
    /// <summary>
    /// Asks for the player's display name, then opens the window that needed it.
    /// </summary>
    public class WindowEnterName : Window
    {
        private Window nextWindow;

        public void Show(Window next)
        {
            nextWindow = next;
            Show();
        }

        public void Confirm(string displayName)
        {
            var request = new UpdateUserTitleDisplayNameRequest { DisplayName = displayName };
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, result =>
            {
                // The server's name is stored, not the typed one, so the profile matches the
                // server.
                UserProfileManager.instance.CurrentUser.DisplayName = result.DisplayName;
                UserProfileManager.instance.Save();
                Hide();
                if (nextWindow != null)
                {
                    nextWindow.Show();
                }
            }, PlayFabCalls.OnPlayFabCallbackError);
        }
    }
}
