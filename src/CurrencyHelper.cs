using System.Globalization;

public static class CurrencyHelper
{
    /// <summary>
    /// The symbol for an ISO currency code ("KRW" gives "₩"), from the culture data; the code
    /// itself when no region uses it.
    /// </summary>
    public static string GetCurrencySymbol(string isoCurrencyCode)
    {
        foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            var region = new RegionInfo(culture.Name);
            if (region.ISOCurrencySymbol == isoCurrencyCode)
                return region.CurrencySymbol;
        }
        return isoCurrencyCode;
    }
}
