/*
 * Only Window's Show and Hide; nothing is added here.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowOffer : Window
    {
    }
}
