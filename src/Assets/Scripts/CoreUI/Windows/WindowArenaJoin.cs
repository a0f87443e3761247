/*
 * A window type with nothing of its own; SceneBuilder makes one inactive object for it.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowArenaJoin : Window
    {
    }
}
