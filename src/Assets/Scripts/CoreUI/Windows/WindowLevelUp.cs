/*
 * Stores the level that was reached, then shows the window.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowLevelUp : Window
    {
        public int Level;

        public void InitializeAndShow(int level)
        {
            Level = level;
            Show();
        }
    }
}
