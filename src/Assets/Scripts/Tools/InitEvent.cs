using System;

namespace Assets.Scripts.Tools
{
    /// <summary>
    /// An event for something that happens once: a listener added after it fired is called at once.
    /// </summary>
    public class InitEvent<T>
    {
        private Action<T> listeners;
        private bool fired;
        private T value;

        public static InitEvent<T> operator +(InitEvent<T> initEvent, Action<T> listener)
        {
            initEvent.listeners += listener;
            if (initEvent.fired)
            {
                listener(initEvent.value);
            }
            return initEvent;
        }

        public void FireEvents(T arg)
        {
            value = arg;
            fired = true;
            if (listeners != null)
            {
                listeners(arg);
            }
        }
    }
}
