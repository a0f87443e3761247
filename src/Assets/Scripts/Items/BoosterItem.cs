/*
 * A booster item of one kind that announces each assignment of its Activated flag to bound
 * listeners.
 */
namespace Assets.Scripts.Items
{
    public class BoosterItem : BaseItem
    {
        private bool activated;

        public BoosterType Type;

        public bool Activated
        {
            get { return activated; }
            set
            {
                activated = value;
                NotifyProperty("Activated", value);
            }
        }
    }
}
