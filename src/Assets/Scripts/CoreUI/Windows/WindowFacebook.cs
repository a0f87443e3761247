/*
 * A bare window type; SceneBuilder makes it one object under the canvas.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowFacebook : Window
    {
    }
}
