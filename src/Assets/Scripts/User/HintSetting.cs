using Foundation.Databinding;

namespace Assets.Scripts.User
{
    /// <summary>
    /// Whether a tutorial hint was used.
    /// </summary>
    public class HintSetting : ObservableObject
    {
        private bool value;

        public bool Value
        {
            get { return value; }
            set
            {
                this.value = value;
                NotifyProperty("Value", value);
            }
        }
    }
}
