// Stand-in for the Unity engine (UnityEngine): GameObject, its components and activation, as the engine runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
        }

        public Component AddComponent(Type type)
        {
            Component component;
            if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                component = (Component)Activator.CreateInstance(type);
            }
            else
            {
                // Unity makes components without calling a constructor of the script's own.
                var ctor = type.GetConstructors()[0];
                component = (Component)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            }
            var rect = component as RectTransform;
            if (rect != null)
            {
                rect.parent = transform.parent;
                rect.position = transform.position;
                components.Remove(transform);
                foreach (var child in EngineLoop.objects.Where(o => o.transform.parent == transform)) child.transform.parent = rect;
                transform = rect;
            }
            Attach(component);
            if (activeInHierarchy) EngineLoop.Awaken(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c != null); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Hierarchy().Where(o => o.activeInHierarchy).ToList();
            active = value;
            foreach (var go in Hierarchy())
            {
                if (!value && before.Contains(go)) go.Deactivated();
                if (value && go.activeInHierarchy) go.Activated();
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in EngineLoop.objects.ToList().Where(o => o.transform.parent == transform))
                foreach (var go in child.Hierarchy()) yield return go;
        }

        void Activated()
        {
            foreach (var component in components.ToList()) EngineLoop.Awaken(component);
        }

        void Deactivated()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.coroutines.Clear();
                if (behaviour.enabled) EngineLoop.Send(behaviour, "OnDisable");
            }
        }

        internal void RemoveComponent(Component component)
        {
            if (activeInHierarchy && component is Behaviour && ((Behaviour)component).enabled) EngineLoop.Send(component, "OnDisable");
            if (component.awoken) EngineLoop.Send(component, "OnDestroy");
            components.Remove(component);
            component.destroyed = true;
        }

        internal void DestroyNow()
        {
            foreach (var go in Hierarchy().Reverse().ToList())
            {
                foreach (var component in go.components.ToList()) go.RemoveComponent(component);
                go.destroyed = true;
                EngineLoop.objects.Remove(go);
            }
        }

        internal GameObject Clone()
        {
            var copy = new GameObject(name + "(Clone)");
            copy.active = false;
            // Only position and scale are carried over. Unity's Instantiate also keeps the
            // original's rotation.
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            // Components are shallow MemberwiseClone copies, child objects are not cloned, and a
            // RectTransform is skipped with the other Transforms, so the copy has a plain
            // Transform. Unity copies the whole hierarchy, keeps the RectTransform and remaps
            // references inside the copy.
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(component, null);
                clone.awoken = clone.started = false;
                clone.Reset();
                copy.Attach(clone);
            }
            copy.SetActive(active);
            return copy;
        }

        /// <summary>Calls the named method on every script of this object, as Unity's SendMessage does.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList()) EngineLoop.Send(component, methodName, value);
        }
    }
}
