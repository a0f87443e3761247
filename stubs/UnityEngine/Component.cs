// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal virtual void Reset() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void Reset() { coroutines = new List<Coroutine>(); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            coroutine.done = true;
        }
    }

    public class Coroutine
    {
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        object waitingFor;
        float waitUntil;
        internal bool done;

        internal Coroutine(IEnumerator routine) { routines.Push(routine); }

        internal bool Ready
        {
            get
            {
                var seconds = waitingFor as WaitForSeconds;
                if (seconds != null) return Time.time >= waitUntil;
                var waitWhile = waitingFor as WaitWhile;
                if (waitWhile != null) return !waitWhile.predicate();
                var inner = waitingFor as Coroutine;
                if (inner != null) return inner.done;
                var request = waitingFor as ResourceRequest;
                // Anything else, null and WaitForEndOfFrame included, resumes on the next frame's
                // coroutine pass; Unity resumes a WaitForEndOfFrame at the end of the same frame.
                return request == null || request.isDone;
            }
        }

        /// <summary>Runs the routine to its next yield; one that throws is logged and stops, as the engine does.</summary>
        internal void Step()
        {
            try
            {
                Advance();
            }
            catch (System.Exception e)
            {
                done = true;
                Debug.LogError(e.ToString());
            }
        }

        void Advance()
        {
            while (routines.Count > 0)
            {
                var routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    continue;
                }
                waitingFor = routine.Current;
                var nested = waitingFor as IEnumerator;
                if (nested != null)
                {
                    routines.Push(nested);
                    continue;
                }
                var seconds = waitingFor as WaitForSeconds;
                if (seconds != null) waitUntil = Time.time + seconds.seconds;
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class WaitWhile
    {
        internal readonly System.Func<bool> predicate;
        public WaitWhile(System.Func<bool> predicate) { this.predicate = predicate; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
