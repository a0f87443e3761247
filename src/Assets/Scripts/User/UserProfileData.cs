/*
 * Level and arena-contest membership; each setter stores the value and then raises a notice under
 * the property's name.
 */
using Foundation.Databinding;

namespace Assets.Scripts.User
{
    public class UserProfileData : ObservableObject
    {
        private int level;
        private bool joinedCurrentArenaContest;

        public int Level
        {
            get { return level; }
            // There is no equality check, so setting the same level again still notifies
            // listeners.
            set
            {
                level = value;
                NotifyProperty("Level", value);
            }
        }

        public bool JoinedCurrentArenaContest
        {
            get { return joinedCurrentArenaContest; }
            set
            {
                joinedCurrentArenaContest = value;
                NotifyProperty("JoinedCurrentArenaContest", value);
            }
        }
    }
}
