/*
 * A window type with no members; it keeps Window's behaviour.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowNotEnoughCoins : Window
    {
    }
}
