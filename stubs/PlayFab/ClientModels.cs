// Stand-in for the PlayFab client SDK (the game's server, not here): the request, result and entry types the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// The real request also has InfoRequestParameters, which decide what InfoResultPayload holds;
    /// this stub has none, and its login always fills the payload.
    /// </summary>
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
    public class LoginResult { public string PlayFabId; public bool NewlyCreated; public GetPlayerCombinedInfoResultPayload InfoResultPayload; }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
        public Dictionary<string, UserDataRecord> UserData;
        public List<ItemInstance> UserInventory;
        public Dictionary<string, int> UserVirtualCurrency;
        public Dictionary<string, string> TitleData;
    }

    public class PlayerProfileModel { public string PlayFabId; public string DisplayName; }
    public class UserDataRecord { public string Value; public DateTime LastUpdated; }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }

    public class CatalogItemBundleInfo { public List<string> BundledItems; public Dictionary<string, uint> BundledVirtualCurrencies; }

    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string CatalogVersion;
        public string DisplayName;
        public string CustomData;
        public List<string> Tags;
        public CatalogItemBundleInfo Bundle;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class ItemInstance { public string ItemId; public string ItemInstanceId; public string ItemClass; public string CatalogVersion; }

    public class GetCatalogItemsRequest { public string CatalogVersion; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }

    public class StoreItem { public string ItemId; public Dictionary<string, uint> VirtualCurrencyPrices; }
    public class GetStoreItemsRequest { public string CatalogVersion; public string StoreId; }
    public class GetStoreItemsResult { public string StoreId; public List<StoreItem> Store; }

    public class PurchaseItemRequest { public string CatalogVersion; public string StoreId; public string ItemId; public string VirtualCurrency; public int Price; }
    public class PurchaseItemResult { public List<ItemInstance> Items; }

    /// <summary>
    /// The real request also carries the receipt's Signature, which this stub lacks.
    /// </summary>
    public class ValidateGooglePlayPurchaseRequest { public string ReceiptJson; }
    public class ValidateGooglePlayPurchaseResult { public List<PurchaseReceiptFulfillment> Fulfillments; }
    public class PurchaseReceiptFulfillment { public List<ItemInstance> FulfilledItems; }

    public class SubtractUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult { public string VirtualCurrency; public int Balance; }

    public class RedeemCouponRequest { public string CatalogVersion; public string CouponCode; }
    public class RedeemCouponResult { public List<ItemInstance> GrantedItems; }

    public class PlayerLeaderboardEntry { public string PlayFabId; public string DisplayName; public int StatValue; public int Position; }
    public class GetLeaderboardRequest { public string StatisticName; public int? StartPosition; public int? MaxResultsCount; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerRequest { public string StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetFriendLeaderboardAroundPlayerRequest { public string StatisticName; public int? MaxResultsCount; public bool? IncludeFacebookFriends; }
    public class GetFriendLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class WriteClientPlayerEventRequest { public string EventName; public Dictionary<string, object> Body; }
    public class WriteEventResponse { public string EventId; }

    public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; }
    public class ExecuteCloudScriptResult { public string FunctionName; public object FunctionResult; }
}

namespace PlayFab
{
    /// <summary>
    /// The real enum has many more codes with fixed numbers; here the values are only the order of
    /// declaration.
    /// </summary>
    public enum PlayFabErrorCode
    {
        ServiceUnavailable, DownstreamServiceUnavailable, NotAuthenticated, AccountNotFound, InvalidParams, CatalogNotFound,
        StoreNotFound, ItemNotFound, WrongPrice, InsufficientFunds, CouponCodeNotFound, CouponAlreadyRedeemed, CloudScriptNotFound,
        InvalidReceipt
    }

    /// <summary>
    /// The real error also carries HttpCode, HttpStatus and ErrorDetails, which this stub lacks.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }

    public class PlayFabException : Exception
    {
        public readonly PlayFabError Error;
        public PlayFabException(PlayFabErrorCode code, string message) : base(message) { Error = new PlayFabError { Error = code, ErrorMessage = message }; }
    }
}

namespace PlayFab.Json
{
    public static class PlayFabSimpleJson
    {
        public static string SerializeObject(object json) { return Newtonsoft.Json.JsonConvert.SerializeObject(json); }
        public static T DeserializeObject<T>(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json); }
    }
}
