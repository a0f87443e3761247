/// <summary>
/// Buys every trick at once for the given coin price through the server's BuyAllTricks function; Status 0 is success.
/// </summary>
public class PlayFabBuyAllTricks : PlayFabBuyTrick
{
    public PlayFabBuyAllTricks(int price) : base("BuyAllTricks", new { Price = price })
    {
    }
}
