using System.Collections.Generic;

public static class AnalyticsCurrencyConversion
{
    private static readonly Dictionary<string, string> symbols = new Dictionary<string, string>
    {
        { "$", "USD" }, { "€", "EUR" }, { "£", "GBP" }, { "¥", "JPY" }, { "ZŁ", "PLN" }, { "₽", "RUB" }, { "₹", "INR" }, { "R$", "BRL" }
    };

    /// <summary>
    /// An ISO code in upper case where the currency is known by its symbol or in any case; else the text as given.
    /// </summary>
    public static string TryNormalize(string currency)
    {
        if (currency == null)
        {
            return null;
        }
        var code = currency.Trim().ToUpperInvariant();
        string iso;
        return symbols.TryGetValue(code, out iso) ? iso : code;
    }
}
