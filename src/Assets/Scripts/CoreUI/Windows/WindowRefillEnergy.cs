/*
 * Adds nothing; SceneBuilder keeps its object inactive until it is shown.
 */
namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowRefillEnergy : Window
    {
    }
}
