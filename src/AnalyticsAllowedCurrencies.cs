using System.Collections.Generic;

public static class AnalyticsAllowedCurrencies
{
    private static readonly HashSet<string> allowed = new HashSet<string>
    {
        "USD", "EUR", "GBP", "JPY", "PLN", "RUB", "INR", "BRL", "CAD", "AUD", "CHF", "CNY", "SEK", "NOK", "DKK", "CZK",
        "HUF", "MXN", "KRW", "TRY", "ZAR", "NZD", "HKD", "SGD", "ILS", "SAR", "AED", "IDR", "THB", "TWD", "UAH"
    };

    /// <summary>
    /// Whether the analytics service takes transactions in this ISO code.
    /// </summary>
    public static bool IsAllowedCurrency(string currency)
    {
        return currency != null && allowed.Contains(currency);
    }
}
