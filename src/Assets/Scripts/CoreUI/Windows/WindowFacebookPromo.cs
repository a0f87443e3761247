/*
 * Nothing beyond Window; showing it activates its object.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowFacebookPromo : Window
    {
    }
}
