/*
 * A bare Window subclass that SceneBuilder lists among the canvas windows.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowVideoAd : Window
    {
    }
}
