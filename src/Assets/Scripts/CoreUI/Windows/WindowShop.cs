/*
 * Nothing of its own beyond Window's Show and Hide.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowShop : Window
    {
    }
}
