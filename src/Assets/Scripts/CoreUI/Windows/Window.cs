/*
 * Base of every window: Show and Hide set the object's active state, then report the window's own
 * type and its visibility through WindowManager's handler.
 */
using UnityEngine;

namespace Assets.Scripts.CoreUI.Windows
{
    /// <summary>
    /// A window is shown by activating its object.
    /// </summary>
    public class Window : MonoBehaviour
    {
        public virtual void Show()
        {
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
            // The handler is read on each call, and a null handler is skipped.
            var handler = WindowManager.instance.onWindowVisibilityChanged;
            if (handler != null)
            {
                handler(GetType(), visible);
            }
        }
    }
}
