/*
 * Registers this product's purchase settings and host with the shared purchase bootstrap and keeps
 * the trial file limit in step with pricing. Configure first installs a pricing callback, then
 * configures the bootstrap, then applies the configured trial limit right away so it holds before
 * any remote pricing arrives. CheckoutLocaleName supplies the checkout language and also syncs the
 * purchase library's own string culture.
 */
using System.Threading.Tasks;
using System.Windows;
using PmdConverter.Purchasing;
using QuattroProConverter.App.Views;

namespace QuattroProConverter.App.Purchasing;

/// <summary>Configures shared <see cref="PurchaseBootstrap"/> for this application.</summary>
public static class AppPurchaseSetup
{
    /// <summary>
    /// Set only after every step succeeds, so repeat calls are ignored but a call that threw can be
    /// retried.
    /// </summary>
    private static bool _configured;

    public static void Configure()
    {
        if (_configured)
            return;

        // A limit sent with remote pricing takes priority; if it is absent, a positive limit from
        // the configured options is reapplied, and otherwise nothing changes.
        RemotePricing.PricingApplied = pricing =>
        {
            if (pricing.TrialFileLimit is { } limit)
                App.LicenseManager.ApplyRemoteTrialFileLimit(limit);
            else if (PurchaseBootstrap.Options?.TrialFileLimit is > 0 and var optionsLimit)
                App.LicenseManager.ApplyRemoteTrialFileLimit(optionsLimit);
        };

        PurchaseBootstrap.Configure(new AppPurchaseHost(), new PurchaseProductOptions
        {
            ApiBaseUrl = Settings.Default.SiteBaseUrl,
            WebView2UserDataFolderName = @"QuattroProConverter\WebView2\Checkout",
            StripePaymentLink = "https://buy.stripe.com/PAYMENT_LINK_LICENSE",
            LicensePriceDisplay = "$39.95",
            ProductDisplayName = "Quattro Pro Converter",
            LicenseUseSubject = "Quattro Pro",
            PricingPath = "/api/pricing",
            PlusBundleStripePaymentLink = Settings.Default.SiteBaseUrl.TrimEnd('/') + "/checkout/plus",
            PlusAddonStripePaymentLink = "https://buy.stripe.com/PAYMENT_LINK_PLUS_ADDON",
            PlusBundlePriceDisplay = "$69.90",
            PlusAddonPriceDisplay = "$29.95",
            CommercialLicensePriceDisplay = "$500",
            CommercialStripePaymentLink = "https://buy.stripe.com/PAYMENT_LINK_COMMERCIAL",
            PlusCommercialPriceDisplay = "$750",
            PlusCommercialStripePaymentLink = "https://buy.stripe.com/PAYMENT_LINK_PLUS_COMMERCIAL",
            PlusAddonCommercialPriceDisplay = "$250",
            PlusAddonCommercialStripePaymentLink = "https://buy.stripe.com/PAYMENT_LINK_PLUS_ADDON_COMMERCIAL",
            TrialFileLimit = App.Product.TrialFileLimit,
            AdditionalCheckoutSuccessPathContains = new[] { "/thank-you" },
            CheckoutUiLocale = () => CheckoutLocaleName(),
        });

        if (PurchaseBootstrap.Options.TrialFileLimit > 0)
            App.LicenseManager.ApplyRemoteTrialFileLimit(PurchaseBootstrap.Options.TrialFileLimit);

        _configured = true;
    }

    /// <summary>No-op on Microsoft Store installs (direct checkout only).</summary>
    public static Task<bool> RunStorePurchaseAsync(Window owner) => Task.FromResult(false);

    /// <summary>
    /// Returns null when the culture has an empty name, as the invariant culture does, so checkout
    /// uses its default locale.
    /// </summary>
    internal static string? CheckoutLocaleName()
    {
        var culture = QuattroProConverter.App.Localization.Strings.Culture ?? System.Globalization.CultureInfo.CurrentUICulture;
        if (string.IsNullOrWhiteSpace(culture.Name))
            return null;
        // Setting the purchase library's culture here keeps its dialogs in the same language as
        // the locale name returned for checkout.
        PmdConverter.Purchasing.Localization.Strings.Culture = culture;
        return culture.Name.Trim();
    }
}
