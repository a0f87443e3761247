/*
 * The three kinds of booster a BoosterItem's Type can take.
 */
namespace Assets.Scripts.Items
{
    public enum BoosterType
    {
        Focus,
        Experience,
        Revival
    }
}
