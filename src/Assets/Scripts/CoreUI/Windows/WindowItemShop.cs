/*
 * No behaviour of its own; Window's Show and Hide apply unchanged.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowItemShop : Window
    {
    }
}
