/*
 * Presents PlayFab leaderboards for one or more player stat types to data-bound UI, switching
 * between a friends view and a global view and stepping through the stats. The client builds one
 * LeaderboardContainer per view. Each container holds, for every stat name, a top-list board and a
 * board fetched around the player. Property setters raise change notifications, and raising them
 * evaluates CurrentLeaderboard and CurrentPlayerLeaderboard, whose getters lazily start each
 * board's first request through Leaderboard.Init. The asynchronous PlayFab callbacks later publish
 * entries and clear IsLoading, while an error resets the board so the next read retries.
 */
using Assets.Scripts.Managers;
using Foundation.Databinding;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Social
{
    public class LeaderboardClient : ObservableObject
    {
        /// <summary>
        /// Stat names come from the enum values through ToString; their order fixes the index
        /// shared by both containers, and the wrapping in currentLeaderboardInternalProperty cycles
        /// over this length.
        /// </summary>
        private readonly string[] leaderboardNames;

        /// <summary>
        /// Set only through CurrentContainer, so it holds whichever of socialContainer or
        /// globalContainer the Social setter picked.
        /// </summary>
        private LeaderboardContainer currentContainer;

        /// <summary>
        /// Left null when the constructor's useSocial is false.
        /// </summary>
        private readonly LeaderboardContainer socialContainer;
        private readonly LeaderboardContainer globalContainer;

        private bool social;
        private int currentLeaderboard;

        /// <summary>
        /// The global container is always built, the social one only on request. Setting Social to
        /// false at the end selects the global container and raises notifications, which read both
        /// getters and so start the first fetches for index 0.
        /// </summary>
        public LeaderboardClient(User.PlayerStatType[] leaderBoardsTypes, bool useSocial)
        {
            leaderboardNames = leaderBoardsTypes.Select(s => s.ToString()).ToArray();

            if (useSocial)
                socialContainer = new LeaderboardContainer(leaderboardNames, true);

            globalContainer = new LeaderboardContainer(leaderboardNames, false);
            Social = false;
        }

        /// <summary>
        /// Single-stat variant; with one name, Next turns index 1 into 0 and Prev turns -1 into 0,
        /// so the index stays at 0.
        /// </summary>
        public LeaderboardClient(User.PlayerStatType type, bool useSocial)
        {
            leaderboardNames = new string[] { type.ToString() };

            if (useSocial)
                socialContainer = new LeaderboardContainer(leaderboardNames, true);

            globalContainer = new LeaderboardContainer(leaderboardNames, false);
            Social = false;
        }

        #region Properties

        /// <summary>
        /// The container is swapped before the notifications are raised, so the getters they
        /// evaluate read the boards of the newly selected view.
        /// </summary>
        public bool Social
        {
            get { return social; }
            private set
            {
                social = value;
                CurrentContainer = value ? socialContainer : globalContainer;

                NotifyProperty("Social", value);
                NotifyProperty("NonSocial", NonSocial);
                NotifyProperty("SocialButtonText", SocialButtonText);

                NotifyProperty("CurrentLeaderboard", CurrentLeaderboard);
                // CurrentPlayerLeaderboard was already raised by the CurrentContainer setter;
                // raising it again does not refetch, because Init requests a board only once.
                NotifyProperty("CurrentPlayerLeaderboard", CurrentPlayerLeaderboard);
            }
        }

        public bool NonSocial
        {
            get { return !social; }
        }

        /// <summary>
        /// The label names the view currently shown: "Friends" while Social is true.
        /// </summary>
        public string SocialButtonText
        {
            get { return Social ? "Friends" : "Global"; }
        }

        private LeaderboardContainer CurrentContainer
        {
            get { return currentContainer; }
            set
            {
                currentContainer = value;
                NotifyProperty("CurrentContainer", value);
                NotifyProperty("CurrentPlayerLeaderboard", CurrentPlayerLeaderboard);
            }
        }

        /// <summary>
        /// Wraps the index so Next and Prev cycle. With 3 names, Next from 2 gives 3, which becomes
        /// 0; Prev from 0 gives -1, which becomes 2. Only these two boundary values are remapped.
        /// </summary>
        private int currentLeaderboardInternalProperty
        {
            get { return currentLeaderboard; }
            set
            {
                if (value < 0)
                    currentLeaderboard = leaderboardNames.Length - 1;
                else if (value == leaderboardNames.Length)
                    currentLeaderboard = 0;
                else
                    currentLeaderboard = value;

                // Raising these evaluates both getters, so moving to a stat starts the first
                // fetches for its boards in the current container.
                NotifyProperty("CurrentLeaderboard", CurrentLeaderboard);
                NotifyProperty("CurrentPlayerLeaderboard", CurrentPlayerLeaderboard);
            }
        }

        #endregion

        #region Methods

        public void SwitchToGlobal()
        {
            Social = false;
        }

        public void SwitchToSocial()
        {
            Social = true;
        }

        public void Next()
        {
            // The increment reads the property, adds one and passes the result through the
            // wrapping setter.
            currentLeaderboardInternalProperty++;
            // Reading CurrentLeaderboard calls Init again, which does nothing once that board has
            // been inited.
            Debug.Log("Current " + CurrentLeaderboard.Name);
        }

        public void Prev()
        {
            --currentLeaderboardInternalProperty;
        }
        #endregion

        #region Getters

        /// <summary>
        /// Returns the top-list board for the current view and index. Calling Init makes the first
        /// read fire Refresh; later reads return the same board with its existing entries.
        /// </summary>
        public Leaderboard CurrentLeaderboard
        {
            get
            {
                Leaderboard board = currentContainer[currentLeaderboardInternalProperty];
                board.Init();
                return board;
            }
        }

        /// <summary>
        /// Same as CurrentLeaderboard but for the board fetched around the player, whose requests
        /// ask for a single row.
        /// </summary>
        public Leaderboard CurrentPlayerLeaderboard
        {
            get
            {
                Leaderboard board = currentContainer.GetPlayerLeaderboard(currentLeaderboardInternalProperty);
                board.Init();
                return board;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds two parallel lists indexed like the client's stat names; the social flag chooses
    /// friend-based or global request types for both lists.
    /// </summary>
    public class LeaderboardContainer : ObservableObject
    {
        public List<Leaderboard> Leaderboards;

        public List<Leaderboard> PlayerLeaderboards;

        public LeaderboardContainer(string[] names, bool social)
        {
            Leaderboards = new List<Leaderboard>(names.Length);
            PlayerLeaderboards = new List<Leaderboard>(names.Length);
            foreach (var s in names)
            {
                if (social)
                {
                    Leaderboards.Add(new SocialLeaderboard(s));
                    PlayerLeaderboards.Add(new PlayerSocialLeaderboard(s));
                }
                else
                {
                    Leaderboards.Add(new GlobalLeaderboard(s));
                    PlayerLeaderboards.Add(new PlayerLeaderboard(s));
                }
            }
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException, as List&lt;T&gt; does.
        /// </summary>
        public Leaderboard this[int i]
        {
            get { return Leaderboards[i]; }
        }

        public Leaderboard GetPlayerLeaderboard(int i)
        {
            return PlayerLeaderboards[i];
        }
    }

    /// <summary>
    /// One stat's leaderboard: subclasses send the PlayFab request in Refresh, and their callbacks
    /// set LeaderboardEntries and then clear IsLoading.
    /// </summary>
    public abstract class Leaderboard : ObservableObject
    {
        /// <summary>
        /// Set before Refresh runs so repeated Init calls send no second request; cleared on error
        /// so the next Init retries.
        /// </summary>
        private bool inited;

        private bool isLoading;

        public Leaderboard(string name)
        {
            Name = name;
        }

        #region Properties

        public bool IsLoading
        {
            get { return isLoading; }
            protected set
            {
                isLoading = value;
                NotifyProperty("IsLoading", value);
            }
        }

        public string Name { get; private set; }

        private List<PlayerLeaderboardEntry> _leaderboardEntries;

        public List<PlayerLeaderboardEntry> LeaderboardEntries
        {
            get { return _leaderboardEntries; }
            protected set
            {
                _leaderboardEntries = value;
                NotifyProperty("LeaderboardEntries", value);
            }
        }
        #endregion

        #region Methods

        public abstract void Refresh();

        /// <summary>
        /// Lazy first load only; to reload on demand, call Refresh directly.
        /// </summary>
        public void Init()
        {
            if (!inited)
            {
                inited = true;
                Refresh();
            }
        }

        /// <summary>
        /// Shared failure callback for every subclass. It clears both flags so a later Init
        /// refetches, and it opens the offline window only for ServiceUnavailable; other errors
        /// leave the previous entries in place.
        /// </summary>
        protected void OnPlayFabCallbackError(PlayFabError error)
        {
            IsLoading = inited = false;
            //if the service is unreachable show the offline window
            if (error.Error == PlayFabErrorCode.ServiceUnavailable)
            {
                OfflineManager.ShowOfflineWindow(false);
            }
        }

        /// <summary>
        /// Mutates each entry in place and returns the same list, so PlayFab's zero-based Position
        /// shows from 1: an entry at Position 0 becomes 1, and one at 4 becomes 5.
        /// </summary>
        protected List<PlayerLeaderboardEntry> AddOneToPosition(List<PlayerLeaderboardEntry> list)
        {
            foreach (var stat in list)
            {
                ++stat.Position;
            }
            return list;
        }

        #endregion
    }

    /// <summary>
    /// Friends' scores around the player, Facebook friends included, up to 100 rows.
    /// </summary>
    public class SocialLeaderboard : Leaderboard
    {
        public SocialLeaderboard(string name) : base(name) { }

        public override void Refresh()
        {
            // In offline mode no request is sent; IsLoading stays false, entries keep their
            // previous value, and inited stays set, so only an explicit Refresh will request
            // later.
            if (!OfflineManager.OfflineMode)
            {
                IsLoading = true;
                PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(
                    new GetFriendLeaderboardAroundPlayerRequest
                    {
                        IncludeFacebookFriends = true,
                        StatisticName = Name,
                        MaxResultsCount = 100,
                    }, ResultCallback,
                    OnPlayFabCallbackError);
            }
        }

        private void ResultCallback(GetFriendLeaderboardAroundPlayerResult result)
        {
            LeaderboardEntries = AddOneToPosition(result.Leaderboard);
            IsLoading = false;
        }
    }

    /// <summary>
    /// Global top list starting from the first rank, since no StartPosition is given, up to 100
    /// rows.
    /// </summary>
    public class GlobalLeaderboard : Leaderboard
    {
        public GlobalLeaderboard(string name) : base(name) { }

        public override void Refresh()
        {
            if (!OfflineManager.OfflineMode) 
            {
                IsLoading = true;
                PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest
                {
                    StatisticName = Name,
                    MaxResultsCount = 100,
                }, ResultCallback,
                OnPlayFabCallbackError);
            }
        }

        private void ResultCallback(GetLeaderboardResult result)
        {
            LeaderboardEntries = AddOneToPosition(result.Leaderboard);
            IsLoading = false;
        }
    }

    /// <summary>
    /// Global board around the player capped at one row, which yields just the player's own entry.
    /// </summary>
    public class PlayerLeaderboard : Leaderboard
    {
        public PlayerLeaderboard(string name) : base(name) { }

        public override void Refresh()
        {
            if (!OfflineManager.OfflineMode) 
            {
                IsLoading = true;
                PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest
                {
                    StatisticName = Name,
                    MaxResultsCount = 1,
                }, ResultCallback,
                OnPlayFabCallbackError);
            }
        }

        private void ResultCallback(GetLeaderboardAroundPlayerResult result)
        {
            LeaderboardEntries = AddOneToPosition(result.Leaderboard);
            IsLoading = false;
        }
    }

    /// <summary>
    /// Like PlayerLeaderboard, but ranked among friends, Facebook friends included.
    /// </summary>
    public class PlayerSocialLeaderboard : Leaderboard
    {
        public PlayerSocialLeaderboard(string name) : base(name) { }

        public override void Refresh()
        {
            if (!OfflineManager.OfflineMode) 
            {
                IsLoading = true;

                PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(
                    new GetFriendLeaderboardAroundPlayerRequest
                    {
                        IncludeFacebookFriends = true,
                        StatisticName = Name,
                        MaxResultsCount = 1,
                    }, ResultCallback,
                    OnPlayFabCallbackError);
            }
        }

        private void ResultCallback(GetFriendLeaderboardAroundPlayerResult result)
        {
            LeaderboardEntries = AddOneToPosition(result.Leaderboard);
            IsLoading = false;
        }
    }
}
