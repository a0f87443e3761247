/*
 * A plain window type: shown and hidden through its object's active state.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowRateUs : Window
    {
    }
}
