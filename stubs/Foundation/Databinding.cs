// Stand-in for the Foundation databinding plug-in: observable models send (name, value) messages, and a binding
// delivers the messages of the member its path names, from its context, to its BindingInfo's Action.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Foundation.Databinding
{
    public class ObservableMessage
    {
        public string Name;
        public object Value;
    }

    public interface IObservableModel
    {
        event Action<ObservableMessage> OnBindingUpdate;
    }

    public class ObservableObject : IObservableModel
    {
        public event Action<ObservableMessage> OnBindingUpdate;

        public void NotifyProperty(string memberName, object paramater)
        {
            var handler = OnBindingUpdate;
            if (handler != null) handler(new ObservableMessage { Name = memberName, Value = paramater });
        }
    }

    public enum BindingFilter { Properties, Methods, Commands }

    public class BindingInfo
    {
        public string BindingName;
        /// <summary>The context's member this binding listens to, a path such as "Inventory.CoinsChange" (set in the inspector).</summary>
        public string MemberName;
        public BindingFilter Filters;
        public Type[] FilterTypes;
        public Action<object> Action;
    }

    public abstract class BindingBase : MonoBehaviour
    {
        /// <summary>The model the members are read from (set in the inspector).</summary>
        public MonoBehaviour Context;

        public abstract void Init();

        /// <summary>Binds this component's BindingInfo fields to the context once the scene has started.</summary>
        void Start()
        {
            foreach (var info in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(BindingInfo)).Select(f => (BindingInfo)f.GetValue(this)))
                Bind(Context, (info.MemberName ?? info.BindingName).Split('.'), info);
        }

        /// <summary>Follows the path's first member of the model; a notified new value is bound again. Returns the unbinding.</summary>
        static Action Bind(object model, string[] path, BindingInfo info)
        {
            var observable = model as IObservableModel;
            if (observable == null) return () => { };
            var rest = path.Skip(1).ToArray();
            var member = model.GetType().GetProperty(path[0]);
            var unbindRest = rest.Length == 0 ? () => { } : Bind(member == null ? null : member.GetValue(model), rest, info);
            Action<ObservableMessage> handler = message =>
            {
                if (message.Name != path[0]) return;
                if (rest.Length > 0)
                {
                    unbindRest();
                    unbindRest = Bind(message.Value, rest, info);
                }
                else if (info.Action != null && (info.FilterTypes == null || message.Value == null || info.FilterTypes.Contains(message.Value.GetType())))
                {
                    info.Action(message.Value);
                }
            };
            observable.OnBindingUpdate += handler;
            return () => { observable.OnBindingUpdate -= handler; unbindRest(); };
        }
    }
}

/// <summary>A MonoBehaviour that is an observable model.</summary>
public class ObservableBehaviour : MonoBehaviour, Foundation.Databinding.IObservableModel
{
    public event Action<Foundation.Databinding.ObservableMessage> OnBindingUpdate;

    protected virtual void Awake() { }

    protected virtual void OnDestroy() { }

    public void NotifyProperty(string memberName, object paramater)
    {
        var handler = OnBindingUpdate;
        if (handler != null) handler(new Foundation.Databinding.ObservableMessage { Name = memberName, Value = paramater });
    }
}
