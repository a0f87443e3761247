using System.Linq;

public static class TransitionStateExtensions
{
    /// <summary>
    /// Copies every transition, so changes to the copy leave the originals as they were.
    /// </summary>
    public static TransitionState[] DeepClone(this TransitionState[] transitions)
    {
        return transitions.Select(t => new TransitionState { State = t.State, Weight = t.Weight, ToConfirm = t.ToConfirm }).ToArray();
    }
}
