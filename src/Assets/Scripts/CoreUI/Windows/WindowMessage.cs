/*
 * A message window. InitializeAndShow stores a title, a text, a button label (OK by default) and
 * an optional callback. A button click hides the window first and then runs that callback.
 */
using System;

namespace Assets.Scripts.CoreUI.Windows
{
    public class WindowMessage : Window
    {
        public string Title;
        public string Text;
        public string ButtonText;
        private Action callback;

        public void InitializeAndShow(string title, string text, Action callback = null, string button = "OK")
        {
            Title = title;
            Text = text;
            ButtonText = button;
            this.callback = callback;
            Show();
        }

        public void ButtonOnClick()
        {
            // The window is hidden before the callback runs, so a callback may show this window
            // again with new text.
            Hide();
            if (callback != null)
            {
                callback();
            }
        }
    }
}
