// Stand-in for the Unity engine (UnityEngine): Object, with Unity's "destroyed equals null" rule.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return id; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Takes effect at once, for components too. Unity's Destroy waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null) { go.DestroyNow(); return; }
            var component = obj as Component;
            if (component != null) { component.gameObject.RemoveComponent(component); return; }
            obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var component = original as Component;
            var go = component != null ? component.gameObject : original as GameObject;
            var copy = go.Clone();
            return component != null ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation argument is ignored here. Unity applies it to the copy.
            var copy = Instantiate(original);
            var go = copy as GameObject ?? ((Component)(Object)copy).gameObject;
            go.transform.parent = parent;
            go.transform.position = position;
            return copy;
        }

        public override string ToString() { return name; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public class Texture2D : Object { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
