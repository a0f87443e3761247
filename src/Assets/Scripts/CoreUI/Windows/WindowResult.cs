/*
 * Keeps the end-of-game response from the server and shows the window.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowResult : Window
    {
        public PlayFabEndGameRequest.PlayFabEndGameResponse Response;

        public void InitializeAndShow(PlayFabEndGameRequest.PlayFabEndGameResponse response)
        {
            Response = response;
            Show();
        }
    }
}
