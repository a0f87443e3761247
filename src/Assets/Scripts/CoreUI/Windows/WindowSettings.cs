/*
 * A window with no members; Show and Hide come from Window.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowSettings : Window
    {
    }
}
