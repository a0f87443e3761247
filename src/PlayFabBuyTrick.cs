using System.Collections.Generic;
using System.Linq;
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

    public PlayFabBuyTrick(string itemId) : this("BuyTrick", new { ItemId = itemId })
    {
    }

    protected PlayFabBuyTrick(string functionName, object parameter) : base(functionName, parameter, new Response { Status = 1 })
    {
    }

    /// <summary>
    /// On success the granted items are added as a coin purchase is: the first is the one bought, the rest (a bundle's
    /// tricks) come with it.
    /// </summary>
    protected override Response Received(Response response)
    {
        if (response.Status == 0)
        {
            ShopManager.AddItemInstances(response.Items.Take(1));
            ShopManager.AddItemInstances(response.Items.Skip(1), false);
        }
        return response;
    }
}
