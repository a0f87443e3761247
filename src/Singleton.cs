using UnityEngine;

/// <summary>
/// One live component per type, reachable through the static instance from Awake until it is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T instance { get; private set; }

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
