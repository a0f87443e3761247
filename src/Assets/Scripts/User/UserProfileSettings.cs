/*
 * Plain backing fields sit behind notifying properties, and every setter stores the value before
 * calling NotifyProperty, so a handler that reads the property back sees the new value. No setter
 * compares the old and new values, so assigning the same value notifies again.
 * InitData.newPlayerSettings uses the same type to hold a new player's starting settings from the
 * server.
 */
using System;
using Foundation.Databinding;

namespace Assets.Scripts.User
{
    /// <summary>
    /// The player's switches, offers, equipped items and used hints; each change is notified under its name.
    /// </summary>
    public class UserProfileSettings : ObservableObject
    {
        private bool sound;
        private bool music;
        private bool recording;
        private bool starterPackBought;
        /// <summary>
        /// Both dates hold DateTime.MinValue until set, and nothing here applies a time zone or
        /// converts them.
        /// </summary>
        private DateTime starterPackFirstTime;
        private DateTime giftReceivedLastTime;
        /// <summary>
        /// The equipped-item strings start as null, and nothing here checks that they name an
        /// existing item.
        /// </summary>
        private string shoes;
        private string shirt;
        private string shorts;
        private string socks;
        private string hat;
        private string ball;
        private string location;

        public bool Sound
        {
            get { return sound; }
            set
            {
                // The value is stored before the notice, so a handler that reads Sound gets the
                // new value.
                sound = value;
                NotifyProperty("Sound", value);
            }
        }

        public bool Music
        {
            get { return music; }
            set
            {
                music = value;
                NotifyProperty("Music", value);
            }
        }

        public bool Recording
        {
            get { return recording; }
            set
            {
                recording = value;
                NotifyProperty("Recording", value);
            }
        }

        public bool StarterPackBought
        {
            get { return starterPackBought; }
            set
            {
                starterPackBought = value;
                NotifyProperty("StarterPackBought", value);
            }
        }

        /// <summary>
        /// Listeners bind by the exact string "StarterPackFirstTime", so renaming the property
        /// without changing the string would leave them stale.
        /// </summary>
        public DateTime StarterPackFirstTime
        {
            get { return starterPackFirstTime; }
            set
            {
                starterPackFirstTime = value;
                NotifyProperty("StarterPackFirstTime", value);
            }
        }

        public DateTime GiftReceivedLastTime
        {
            get { return giftReceivedLastTime; }
            set
            {
                giftReceivedLastTime = value;
                NotifyProperty("GiftReceivedLastTime", value);
            }
        }

        /// <summary>
        /// Shoes through Location each notify under a string equal to the property name, which
        /// bound views depend on.
        /// </summary>
        public string Shoes
        {
            get { return shoes; }
            set
            {
                shoes = value;
                NotifyProperty("Shoes", value);
            }
        }

        public string Shirt
        {
            get { return shirt; }
            set
            {
                shirt = value;
                NotifyProperty("Shirt", value);
            }
        }

        public string Shorts
        {
            get { return shorts; }
            set
            {
                shorts = value;
                NotifyProperty("Shorts", value);
            }
        }

        public string Socks
        {
            get { return socks; }
            set
            {
                socks = value;
                NotifyProperty("Socks", value);
            }
        }

        public string Hat
        {
            get { return hat; }
            set
            {
                hat = value;
                NotifyProperty("Hat", value);
            }
        }

        public string Ball
        {
            get { return ball; }
            set
            {
                ball = value;
                NotifyProperty("Ball", value);
            }
        }

        public string Location
        {
            get { return location; }
            set
            {
                location = value;
                NotifyProperty("Location", value);
            }
        }

        /// <summary>
        /// Each hint is its own observable object, so a change to its Value is announced by that
        /// HintSetting and not by these settings. Replacing one of these public fields raises no
        /// notice at all.
        /// </summary>
        public HintSetting FocusModeHint = new HintSetting();
        public HintSetting NormalCircleHint = new HintSetting();
        public HintSetting PerfectCircleHint = new HintSetting();
        public HintSetting RevivalHint = new HintSetting();
        public HintSetting TrickModeHint = new HintSetting();
    }
}
