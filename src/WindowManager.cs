using System;
using System.Linq;
using Assets.Scripts.CoreUI.Windows;

/// <summary>
/// The game's windows (set in the scene), which of them show, and a notice when one shows or hides.
/// </summary>
public class WindowManager : Singleton<WindowManager>
{
    public Window[] Windows = new Window[0];
    public Action<Type, bool> onWindowVisibilityChanged;

    public int WindowCount
    {
        get { return Windows.Count(w => w.gameObject.activeSelf); }
    }

    public T GetWindow<T>() where T : Window
    {
        return Windows.OfType<T>().FirstOrDefault();
    }

    public void ShowWindow<T>() where T : Window
    {
        GetWindow<T>().Show();
    }
}
