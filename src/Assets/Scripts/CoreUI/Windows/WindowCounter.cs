/*
 * A countdown window. InitializeAndShow sets Count, shows the window, and starts a coroutine that
 * lowers Count once a second and then hides the window.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.CoreUI.Windows
{
    /// <summary>
    /// Counts down one a second, then closes.
    /// </summary>
    public class WindowCounter : Window
    {
        public int Count;

        public void InitializeAndShow(int count)
        {
            Count = count;
            Show();
            // Started after Show, because a coroutine can't run on an inactive object.
            StartCoroutine(CountDown());
        }

        private IEnumerator CountDown()
        {
            // A count of 3 hides after about three seconds; zero or less hides at once.
            while (Count > 0)
            {
                yield return new WaitForSeconds(1f);
                Count--;
            }
            Hide();
        }
    }
}
