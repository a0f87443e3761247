// Stand-in for the Foundation databinding plug-in: observable models send (name, value) messages, and a binding
// delivers the bound member's messages to its BindingInfo's Action.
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
        /// <summary>The model member this binding listens to (set in the inspector).</summary>
        public string MemberName;
        public BindingFilter Filters;
        public Type[] FilterTypes;
        public Action<object> Action;
    }

    public abstract class BindingBase : MonoBehaviour
    {
        public abstract void Init();

        /// <summary>Binds this component's BindingInfo fields to a model, as the binding context does.</summary>
        public void SetContext(IObservableModel model)
        {
            var infos = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(BindingInfo))
                .Select(f => (BindingInfo)f.GetValue(this)).ToList();
            model.OnBindingUpdate += message =>
            {
                foreach (var info in infos.Where(i => i.Action != null && (i.MemberName ?? i.BindingName) == message.Name))
                    if (info.FilterTypes == null || message.Value == null || info.FilterTypes.Contains(message.Value.GetType()))
                        info.Action(message.Value);
            };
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
