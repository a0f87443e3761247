/*
 * A window type that adds no members to Window.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowHCShop : Window
    {
    }
}
