/*
 * Adds nothing to Window; it is shown and hidden like any window.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowArenaLeaderboards : Window
    {
    }
}
