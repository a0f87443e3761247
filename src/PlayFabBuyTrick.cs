using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// Buys one trick for coins through the server's BuyTrick function; Status 0 is success.
/// </summary>
public class PlayFabBuyTrick : PlayFabCloudRequest<PlayFabBuyTrick.Response>
{
    public class Response
    {
        public int Status;
        public List<ItemInstance> Items;
    }

    public PlayFabBuyTrick(string itemId) : base("BuyTrick", new { ItemId = itemId }, new Response { Status = 1 })
    {
    }
}
