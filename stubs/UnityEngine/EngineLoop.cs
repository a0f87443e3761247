// Stand-in for the Unity engine (UnityEngine): the player loop. Step runs one frame; it is the stand-in's own call,
// which the example scene and the tests use to move time on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static List<Action> later = new List<Action>();

        /// <summary>Runs an action on the next frame, as a plug-in answering a request does.</summary>
        public static void Later(Action action) { later.Add(action); }

        /// <summary>Unloads the scene: every object is destroyed and time starts again.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) go.DestroyNow();
            later.Clear();
            Time.Reset();
        }

        /// <summary>Runs one frame of the given length: Start, FixedUpdate, Update, the answers due, then coroutines.</summary>
        public static void Step(float seconds = 0.05f)
        {
            Time.Advance(seconds);
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in live.Where(b => !b.started && b.enabled && b.awoken && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var behaviour in live.Where(b => b.started && b.enabled && b != null && b.gameObject.activeInHierarchy))
                    Send(behaviour, method);
            var due = later;
            later = new List<Action>();
            foreach (var action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            foreach (var behaviour in live.Where(b => b != null && b.gameObject.activeInHierarchy))
            {
                foreach (var coroutine in behaviour.coroutines.ToList())
                {
                    if (coroutine.done || !coroutine.Ready) continue;
                    coroutine.Step();
                }
                behaviour.coroutines.RemoveAll(c => c.done);
            }
        }

        /// <summary>When set, Run paces its frames to the clock, as a running game does.</summary>
        public static bool RealTime;

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds, float frame = 0.05f)
        {
            for (var t = 0f; t < seconds - 1e-4f; t += frame)
            {
                Step(frame);
                if (RealTime) System.Threading.Thread.Sleep((int)(frame * 1000));
            }
        }

        internal static void Awaken(Component component)
        {
            if (!component.awoken)
            {
                // The editor validates the inspector values as the scene loads.
                Send(component, "OnValidate");
                component.awoken = true;
                Send(component, "Awake");
            }
            if (component is Behaviour && ((Behaviour)component).enabled && component != null) Send(component, "OnEnable");
        }

        /// <summary>Calls a script's message method by name, private ones included, as the engine does.</summary>
        internal static void Send(Component component, string methodName, params object[] args)
        {
            for (var type = component.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= args.Length);
                if (method == null) continue;
                try
                {
                    method.Invoke(component, args.Take(method.GetParameters().Length).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.ToString());
                }
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float seconds)
        {
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            timeScale = 1f;
        }
    }
}
