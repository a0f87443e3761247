namespace Assets.Scripts.CoreUI.Windows
{
    /// <summary>
    /// Offers the active promotion, or the starter pack.
    /// </summary>
    public class WindowPromotion : Window
    {
        public bool StarterPack;

        public void InitializeAndShow(bool starterPack)
        {
            StarterPack = starterPack;
            Show();
        }
    }
}
