using Assets.Scripts.Managers;
using UnityEngine;

/// <summary>
/// The trick being played, and its kicks.
/// </summary>
public class TricksController : MonoBehaviour
{
    public enum AnimationType
    {
        Unknown,
        IdleToKicking,
        Trick,
        TricksHigh,
        TricksHead
    }

    public class TrickAnimation
    {
        public AnimationType type;
        public string name;
    }

    public KickAnimContext KickContext;

    public TrickAnimation CurrentState { get; private set; }

    private void Start()
    {
        SoundManager.instance.RegisterTricksController(this);
    }

    /// <summary>
    /// Called by the gameplay when the ball is kicked in a trick.
    /// </summary>
    public void Kick(AnimationType type, string trickName, int leg)
    {
        CurrentState = new TrickAnimation { type = type, name = trickName };
        if (KickContext.onKick != null)
        {
            KickContext.onKick(leg, trickName);
        }
    }
}
