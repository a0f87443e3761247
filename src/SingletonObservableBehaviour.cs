/// <summary>
/// Singleton over an observable behaviour, so the one instance can also be a bound model.
/// </summary>
public class SingletonObservableBehaviour<T> : ObservableBehaviour where T : SingletonObservableBehaviour<T>
{
    public static T instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        instance = (T)this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (instance == this)
        {
            instance = null;
        }
    }
}
