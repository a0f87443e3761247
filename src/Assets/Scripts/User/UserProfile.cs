/*
 * The signed-in player's record, whose data, settings and inventory objects are created with the
 * profile.
 */
namespace Assets.Scripts.User
{
    public class UserProfile
    {
        public string PlayFabId;
        public string DisplayName;
        public UserProfileData Data = new UserProfileData();
        public UserProfileSettings Settings = new UserProfileSettings();
        public UserProfileInventory Inventory = new UserProfileInventory();

        /// <summary>
        /// Forwards the inventory's own field, so it reads the current Inventory object.
        /// </summary>
        public bool EnergyActive
        {
            get { return Inventory.EnergyActive; }
        }
    }
}
