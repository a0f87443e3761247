/// <summary>
/// Item classes as the catalog names them.
/// </summary>
public enum ItemClass
{
    Shoes,
    Shirt,
    Shorts,
    Socks,
    Hat,
    Ball,
    Location,
    Trick,
    Bundle,
    Booster,
    Currency
}
