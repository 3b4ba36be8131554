namespace PmdConverter.Purchasing;

/// <summary>
/// The product's site, checkout links and list prices. The price displays are replaced by the
/// site's pricing answer (<see cref="PurchaseBootstrap.RefreshPricingAsync"/>).
/// </summary>
public sealed class PurchaseProductOptions
{
    /// <summary>The product site, e.g. "https://spreadsheet-tools.example" (pricing and checkout answers).</summary>
    public string ApiBaseUrl { get; set; } = "";

    /// <summary>Path of the pricing answer under <see cref="ApiBaseUrl"/>.</summary>
    public string PricingPath { get; set; } = "/api/pricing";

    /// <summary>WebView2 user data folder of the checkout window, relative to %LocalAppData%.</summary>
    public string WebView2UserDataFolderName { get; set; } = "";

    public string ProductDisplayName { get; set; } = "";

    /// <summary>What the licence is for, e.g. "Quattro Pro".</summary>
    public string LicenseUseSubject { get; set; } = "";

    public string StripePaymentLink { get; set; } = "";
    public string PlusBundleStripePaymentLink { get; set; } = "";
    public string PlusAddonStripePaymentLink { get; set; } = "";
    public string CommercialStripePaymentLink { get; set; } = "";
    public string? PlusCommercialStripePaymentLink { get; set; }
    public string? PlusAddonCommercialStripePaymentLink { get; set; }

    public string? LicensePriceDisplay { get; set; }
    public string? PlusBundlePriceDisplay { get; set; }
    public string? PlusAddonPriceDisplay { get; set; }
    public string? CommercialLicensePriceDisplay { get; set; }
    public string? PlusCommercialPriceDisplay { get; set; }
    public string? PlusAddonCommercialPriceDisplay { get; set; }

    /// <summary>The product's own trial limit (the site's answer may name another).</summary>
    public int TrialFileLimit { get; set; }

    /// <summary>Path fragments that mark a finished checkout, besides "/checkout/success".</summary>
    public IReadOnlyList<string> AdditionalCheckoutSuccessPathContains { get; set; } = [];

    /// <summary>The checkout page's language (a culture name), read when the checkout opens.</summary>
    public Func<string?>? CheckoutUiLocale { get; set; }
}
