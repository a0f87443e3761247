/*
 * A window with no members of its own; Window supplies Show and Hide.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowAchievementUnlocked : Window
    {
    }
}
