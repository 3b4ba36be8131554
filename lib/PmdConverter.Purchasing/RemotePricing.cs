using System.Globalization;

namespace PmdConverter.Purchasing;

/// <summary>The site's pricing answer (GET <see cref="PurchaseProductOptions.PricingPath"/>).</summary>
public sealed class SitePricing
{
    public string? LicensePriceDisplay { get; set; }
    public string? PlusBundlePriceDisplay { get; set; }
    public string? PlusAddonPriceDisplay { get; set; }
    public string? CommercialLicensePriceDisplay { get; set; }
    public string? PlusCommercialPriceDisplay { get; set; }
    public string? PlusAddonCommercialPriceDisplay { get; set; }

    /// <summary>The trial limit the site names; null when it names none.</summary>
    public int? TrialFileLimit { get; set; }
}

/// <summary>Hands the site's pricing to the host and normalises price displays.</summary>
public static class RemotePricing
{
    /// <summary>Called after each pricing answer has been applied to <see cref="PurchaseBootstrap.Options"/>.</summary>
    public static Action<SitePricing>? PricingApplied { get; set; }

    /// <summary>
    /// A blank display, or one with no digit in it, gives <paramref name="fallback"/>; a bare number
    /// ("69.9") is shown as a price with the fallback's currency sign ("$69.90"); anything else is
    /// kept, trimmed.
    /// </summary>
    public static string NormalizePlusBundleDisplayPrice(string? display, string fallback)
    {
        var text = display?.Trim();
        if (string.IsNullOrEmpty(text) || !text.Any(char.IsDigit))
            return fallback;
        if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount))
            return text;
        var sign = new string(fallback.TakeWhile(c => !char.IsDigit(c)).ToArray()).Trim();
        return sign + amount.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
