/*
 * Has only Window's behaviour: it is shown and hidden by activating its object.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowDailyReward : Window
    {
    }
}
