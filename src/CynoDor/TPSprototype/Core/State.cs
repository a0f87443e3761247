/*
 * Base component for states that share a Context: Initialize stores it, and subclasses override
 * entry and exit permission, teardown, and per-frame or fixed-step updates.
 */
using UnityEngine;

namespace CynoDor.TPSprototype.Core
{
    public abstract class State : MonoBehaviour
    {
        protected Context context { get; set; }

        public virtual bool CanEnter { get { return true; } }
        public virtual bool CanExit { get { return true; } }

        public virtual void Initialize(Context ctx) { context = ctx; }
        public virtual void EndState() { }
        public virtual void StateUpdate() { }
        public virtual void StateFixedUpdate() { }
    }
}
