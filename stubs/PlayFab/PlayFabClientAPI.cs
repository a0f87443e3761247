// Stand-in for the PlayFab client SDK and the game's server (not here): an in-process server whose state (title data,
// catalogs, stores, players, coupons, cloud functions) is read at the first login from the data file that
// PlayFabSettings.DataFile names (made from the shipped PlayFab/server.json when it does not exist), and written back
// to it after each call that changes it. The server does its work when called and the
// callback comes on a later frame, as the real client's does; PlayFabSettings.Unreachable makes every call fail with
// ServiceUnavailable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// Only switches for this stub live here; the real PlayFabSettings holds the title id and other
    /// client settings, none of which exist in this stub.
    /// </summary>
    public static class PlayFabSettings
    {
        public static string DataFile = Environment.GetEnvironmentVariable("PLAYFAB_DATA") ?? Path.Combine(Path.GetTempPath(), "scene-server.json");
        public static bool Unreachable = Environment.GetEnvironmentVariable("PLAYFAB_UNREACHABLE") == "1";
    }

    public static class PlayFabClientAPI
    {
        internal class ServerPlayer
        {
            public string PlayFabId, CustomId, DisplayName;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
            public List<string> Inventory = new List<string>();
            public Dictionary<string, JToken> Data = new Dictionary<string, JToken>();
            public List<string> Friends = new List<string>();
            public List<string> RedeemedCoupons = new List<string>();
            public bool ChallengeClaimed;
        }

        internal class ServerData
        {
            public Dictionary<string, JToken> TitleData;
            public Dictionary<string, List<CatalogItem>> Catalogs;
            public Dictionary<string, List<StoreItem>> Stores;
            public List<ServerPlayer> Players;
            public Dictionary<string, List<string>> Coupons, CloudCoupons;
            public JObject DailyChallenge;
        }

        /// <summary>Read from the data file at the first login, then kept (and changed) for the program's life.</summary>
        internal static ServerData server;
        static string written;
        static ServerPlayer player;

        /// <summary>The player events written in this session.</summary>
        public static readonly List<WriteClientPlayerEventRequest> PlayerEvents = new List<WriteClientPlayerEventRequest>();

        /// <summary>Every call made, as printed.</summary>
        public static readonly List<string> Calls = new List<string>();

        static void Answer<T>(string call, Func<T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            Calls.Add(call);
            Console.WriteLine("[PlayFab] " + (call.Length > 160 ? call.Substring(0, 160) + "..." : call));
            T result;
            try
            {
                if (PlayFabSettings.Unreachable) throw new PlayFabException(PlayFabErrorCode.ServiceUnavailable, "The server cannot be reached");
                result = work();
                var state = JsonConvert.SerializeObject(server, Formatting.Indented);
                if (server != null && state != written) File.WriteAllText(PlayFabSettings.DataFile, written = state);
            }
            catch (PlayFabException e)
            {
                EngineLoop.Later(() =>
                {
                    Console.WriteLine("[PlayFab] {0} failed: {1}", call, e.Error.Error);
                    if (errorCallback != null) errorCallback(e.Error);
                });
                return;
            }
            EngineLoop.Later(() => { if (resultCallback != null) resultCallback(result); });
        }

        static ServerPlayer Player
        {
            get
            {
                // A call that needs a login fails here with NotAuthenticated through the error
                // callback, whereas the real client throws at the call when no one is logged in.
                if (player == null) throw new PlayFabException(PlayFabErrorCode.NotAuthenticated, "Not logged in");
                return player;
            }
        }

        static string Text(JToken token) { return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None); }

        static List<CatalogItem> Catalog(string version)
        {
            List<CatalogItem> catalog;
            if (version == null || !server.Catalogs.TryGetValue(version, out catalog)) throw new PlayFabException(PlayFabErrorCode.CatalogNotFound, "No catalog " + version);
            return catalog;
        }

        static List<ItemInstance> Grant(IEnumerable<string> itemIds, string version)
        {
            var granted = new List<ItemInstance>();
            foreach (var id in itemIds)
            {
                var item = Catalog(version).FirstOrDefault(i => i.ItemId == id);
                if (item == null) throw new PlayFabException(PlayFabErrorCode.ItemNotFound, "No item " + id);
                Player.Inventory.Add(id);
                granted.Add(new ItemInstance { ItemId = id, ItemClass = item.ItemClass, CatalogVersion = version, ItemInstanceId = Guid.NewGuid().ToString("N") });
                if (item.Bundle == null) continue;
                granted.AddRange(Grant(item.Bundle.BundledItems ?? new List<string>(), version));
                foreach (var currency in item.Bundle.BundledVirtualCurrencies ?? new Dictionary<string, uint>())
                {
                    int balance;
                    Player.VirtualCurrency.TryGetValue(currency.Key, out balance);
                    Player.VirtualCurrency[currency.Key] = balance + (int)currency.Value;
                }
            }
            return granted;
        }

        static void Pay(int price)
        {
            int coins;
            Player.VirtualCurrency.TryGetValue("cc", out coins);
            if (coins < price) throw new PlayFabException(PlayFabErrorCode.InsufficientFunds, "Too few coins");
            Player.VirtualCurrency["cc"] = coins - price;
        }

        static int StorePrice(string storeId, string itemId)
        {
            List<StoreItem> store;
            if (!server.Stores.TryGetValue(storeId ?? "basic", out store)) throw new PlayFabException(PlayFabErrorCode.StoreNotFound, "No store " + storeId);
            var item = store.FirstOrDefault(i => i.ItemId == itemId);
            if (item == null || !item.VirtualCurrencyPrices.ContainsKey("cc")) throw new PlayFabException(PlayFabErrorCode.ItemNotFound, itemId + " is not sold for coins");
            return (int)item.VirtualCurrencyPrices["cc"];
        }

        static List<PlayerLeaderboardEntry> Board(IEnumerable<ServerPlayer> players, string statistic)
        {
            return players.Where(p => p.Statistics.ContainsKey(statistic)).OrderByDescending(p => p.Statistics[statistic])
                .Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics[statistic], Position = i }).ToList();
        }

        static List<PlayerLeaderboardEntry> AroundPlayer(List<PlayerLeaderboardEntry> board, int? count)
        {
            var index = board.FindIndex(e => e.PlayFabId == Player.PlayFabId);
            var size = count ?? 10;
            var start = Math.Max(0, Math.Min(index - (size - 1) / 2, board.Count - size));
            return index < 0 ? new List<PlayerLeaderboardEntry>() : board.Skip(start).Take(size).ToList();
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithCustomID " + request.CustomId, () =>
            {
                if (server == null)
                {
                    if (!File.Exists(PlayFabSettings.DataFile)) File.Copy(Path.Combine(AppContext.BaseDirectory, "PlayFab", "server.json"), PlayFabSettings.DataFile);
                    server = JsonConvert.DeserializeObject<ServerData>(written = File.ReadAllText(PlayFabSettings.DataFile));
                }
                player = server.Players.FirstOrDefault(p => p.CustomId == request.CustomId);
                var created = player == null;
                if (created)
                {
                    if (request.CreateAccount != true) throw new PlayFabException(PlayFabErrorCode.AccountNotFound, "No account for " + request.CustomId);
                    player = new ServerPlayer { CustomId = request.CustomId, PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                    server.Players.Add(player);
                }
                // Each UserData entry gets the current time as LastUpdated, while the real service
                // returns when each value was last written. Inventory entries come without
                // ItemInstanceId or CatalogVersion, which the real payload fills in.
                return new LoginResult
                {
                    PlayFabId = player.PlayFabId,
                    NewlyCreated = created,
                    InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                    {
                        PlayerProfile = new PlayerProfileModel { PlayFabId = player.PlayFabId, DisplayName = player.DisplayName },
                        UserData = player.Data.ToDictionary(d => d.Key, d => new UserDataRecord { Value = Text(d.Value), LastUpdated = DateTime.UtcNow }),
                        UserInventory = player.Inventory.Select(id => new ItemInstance { ItemId = id, ItemClass = server.Catalogs.Values.SelectMany(c => c).First(i => i.ItemId == id).ItemClass }).ToList(),
                        UserVirtualCurrency = new Dictionary<string, int>(player.VirtualCurrency),
                        TitleData = server.TitleData.ToDictionary(d => d.Key, d => Text(d.Value))
                    }
                };
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserData " + string.Join(",", request.Data.Keys), () =>
            {
                foreach (var pair in request.Data) Player.Data[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserTitleDisplayName " + request.DisplayName, () =>
            {
                // Only a blank name is refused here; the real service also enforces a length of 3
                // to 25 characters and a name unique within the title.
                if (string.IsNullOrWhiteSpace(request.DisplayName)) throw new PlayFabException(PlayFabErrorCode.InvalidParams, "Empty name");
                Player.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
            }, resultCallback, errorCallback);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetCatalogItems " + request.CatalogVersion, () => new GetCatalogItemsResult { Catalog = Catalog(request.CatalogVersion) }, resultCallback, errorCallback);
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetStoreItems " + request.StoreId, () =>
            {
                List<StoreItem> store;
                if (!server.Stores.TryGetValue(request.StoreId, out store)) throw new PlayFabException(PlayFabErrorCode.StoreNotFound, "No store " + request.StoreId);
                return new GetStoreItemsResult { StoreId = request.StoreId, Store = store };
            }, resultCallback, errorCallback);
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(string.Format("PurchaseItem {0} for {1} {2}", request.ItemId, request.Price, request.VirtualCurrency), () =>
            {
                if (request.VirtualCurrency != "cc") throw new PlayFabException(PlayFabErrorCode.InvalidParams, "Unknown currency " + request.VirtualCurrency);
                if (StorePrice(request.StoreId, request.ItemId) != request.Price) throw new PlayFabException(PlayFabErrorCode.WrongPrice, "Wrong price");
                Pay(request.Price);
                return new PurchaseItemResult { Items = Grant(new[] { request.ItemId }, request.CatalogVersion) };
            }, resultCallback, errorCallback);
        }

        /// <summary>The app store's receipt check: a receipt the store issued grants its product (and what it bundles) once.</summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("ValidateGooglePlayPurchase " + request.ReceiptJson, () =>
            {
                // The receipt is only matched against those the stub store issued, with no
                // signature check as the real Google Play validation does.
                if (!Billing.Redeem(request.ReceiptJson)) throw new PlayFabException(PlayFabErrorCode.InvalidReceipt, "The store issued no such receipt");
                var items = Grant(new[] { (string)JObject.Parse(request.ReceiptJson)["productId"] }, server.Catalogs.Keys.First());
                return new ValidateGooglePlayPurchaseResult { Fulfillments = new List<PurchaseReceiptFulfillment> { new PurchaseReceiptFulfillment { FulfilledItems = items } } };
            }, resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(string.Format("SubtractUserVirtualCurrency {0} {1}", request.Amount, request.VirtualCurrency), () =>
            {
                int balance;
                Player.VirtualCurrency.TryGetValue(request.VirtualCurrency, out balance);
                Player.VirtualCurrency[request.VirtualCurrency] = balance - request.Amount;
                return new ModifyUserVirtualCurrencyResult { VirtualCurrency = request.VirtualCurrency, Balance = balance - request.Amount };
            }, resultCallback, errorCallback);
        }

        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("RedeemCoupon " + request.CouponCode, () =>
            {
                List<string> items;
                if (!server.Coupons.TryGetValue(request.CouponCode, out items)) throw new PlayFabException(PlayFabErrorCode.CouponCodeNotFound, "No coupon " + request.CouponCode);
                // A coupon is used up per player here, so each player can redeem the same code
                // once; real coupon codes are single-use across the whole title.
                if (Player.RedeemedCoupons.Contains(request.CouponCode)) throw new PlayFabException(PlayFabErrorCode.CouponAlreadyRedeemed, "Coupon used");
                Player.RedeemedCoupons.Add(request.CouponCode);
                return new RedeemCouponResult { GrantedItems = Grant(items, request.CatalogVersion) };
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboard " + request.StatisticName, () => new GetLeaderboardResult
            {
                Leaderboard = Board(server.Players, request.StatisticName).Skip(request.StartPosition ?? 0).Take(request.MaxResultsCount ?? 10).ToList()
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetLeaderboardAroundPlayer " + request.StatisticName, () => new GetLeaderboardAroundPlayerResult
            {
                Leaderboard = AroundPlayer(Board(server.Players, request.StatisticName), request.MaxResultsCount)
            }, resultCallback, errorCallback);
        }

        public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request, Action<GetFriendLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetFriendLeaderboardAroundPlayer " + request.StatisticName, () => new GetFriendLeaderboardAroundPlayerResult
            {
                Leaderboard = AroundPlayer(Board(server.Players.Where(p => p == Player || Player.Friends.Contains(p.PlayFabId)), request.StatisticName), request.MaxResultsCount)
            }, resultCallback, errorCallback);
        }

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("WritePlayerEvent " + request.EventName + " " + JsonConvert.SerializeObject(request.Body), () =>
            {
                if (Player != null) PlayerEvents.Add(request);
                return new WriteEventResponse { EventId = Guid.NewGuid().ToString("N") };
            }, resultCallback, errorCallback);
        }

        /// <summary>The title's cloud functions: BuyTrick, BuyAllTricks, RedeemCoupon, GetDailyChallenge, ClaimDailyChallenge.</summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var args = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
            Answer("ExecuteCloudScript " + request.FunctionName + " " + args.ToString(Formatting.None), () =>
            {
                object result;
                try
                {
                    result = CloudFunction(request.FunctionName, args);
                }
                catch (PlayFabException e)
                {
                    if (e.Error.Error == PlayFabErrorCode.CloudScriptNotFound) throw;
                    result = new { Status = 1, Error = e.Error.Error.ToString() };
                }
                return new ExecuteCloudScriptResult { FunctionName = request.FunctionName, FunctionResult = JObject.FromObject(result) };
            }, resultCallback, errorCallback);
        }

        static object CloudFunction(string name, JObject args)
        {
            var catalog = server.Catalogs.Keys.First();
            switch (name)
            {
                case "BuyTrick":
                    var itemId = (string)args["ItemId"];
                    Pay(StorePrice("basic", itemId));
                    return new { Status = 0, Items = Grant(new[] { itemId }, catalog) };
                case "BuyAllTricks":
                    var allTricks = Catalog(catalog).First(i => i.ItemClass == "Trick" && i.Bundle != null).ItemId;
                    Pay(StorePrice("basic", allTricks));
                    return new { Status = 0, Items = Grant(new[] { allTricks }, catalog) };
                case "RedeemCoupon":
                    List<string> items;
                    var code = (string)args["Code"];
                    if (!server.CloudCoupons.TryGetValue(code, out items)) return new { status = 1 };
                    if (Player.RedeemedCoupons.Contains(code)) return new { status = 2 };
                    Player.RedeemedCoupons.Add(code);
                    return new { status = 0, items = Grant(items, catalog) };
                case "GetDailyChallenge":
                    var challenge = (JObject)server.DailyChallenge.DeepClone();
                    challenge["Claimed"] = Player.ChallengeClaimed;
                    return challenge;
                case "ClaimDailyChallenge":
                    if (Player.ChallengeClaimed) return new { Status = 1 };
                    Player.ChallengeClaimed = true;
                    Pay(-(int)server.DailyChallenge["Reward"]);
                    return new { Status = 0, Reward = (int)server.DailyChallenge["Reward"] };
                default:
                    throw new PlayFabException(PlayFabErrorCode.CloudScriptNotFound, "No cloud function " + name);
            }
        }
    }
}
