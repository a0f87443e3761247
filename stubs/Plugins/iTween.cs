// Stand-in for the iTween animation plug-in: MoveTo moves an object over frames after its delay, with its easing,
// then calls the oncomplete method by name on the oncompletetarget object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutBounce }

    Hashtable args;
    Vector3 from;
    float elapsed;
    bool moving;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    T Arg<T>(string key, T fallback) { return args.ContainsKey(key) ? (T)args[key] : fallback; }

    void Update()
    {
        elapsed += Time.deltaTime;
        var delay = Arg("delay", 0f);
        if (elapsed < delay) return;
        if (!moving)
        {
            from = transform.position;
            moving = true;
        }
        var duration = Arg("time", 1f);
        var t = duration <= 0 ? 1f : Mathf.Clamp((elapsed - delay) / duration, 0f, 1f);
        // A missing easetype eases linearly here, where iTween defaults to easeOutExpo; position
        // must be a Vector3, a string easetype fails the cast, and the x, y, z and speed keys are
        // ignored.
        transform.position = Vector3.LerpUnclamped(from, Arg("position", from), Ease(Arg("easetype", EaseType.linear), t));
        if (t < 1f) return;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
            Arg("oncompletetarget", gameObject).SendMessage((string)args["oncomplete"], Arg<object>("oncompleteparams", null));
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
