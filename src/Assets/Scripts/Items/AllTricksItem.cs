namespace Assets.Scripts.Items
{
    /// <summary>
    /// The offer of every trick at once.
    /// </summary>
    public class AllTricksItem : BaseItem
    {
    }
}
