using System.Windows;
using System.Windows.Controls;
using PmdConverter.Purchasing.Localization;

namespace PmdConverter.Purchasing;

/// <summary>
/// Purchase button texts and the purchase paths: the store first, then the site's checkout in a
/// window. A key comes only from the site for a paid checkout and is activated through the host.
/// </summary>
public static class PurchaseFlow
{
    private static PurchaseProductOptions? Options => PurchaseBootstrap.Options;

    /// <summary>The standard licence's buy text with its price, e.g. "Buy license ($39.95)".</summary>
    public static string UpgradeButtonTextWithPrice =>
        WithPrice(Strings.BuyLicense, Strings.BuyLicenseWithPriceFormat, Options?.LicensePriceDisplay);

    /// <summary>Keys bought on the site are typed in, so the enter-key button is always offered.</summary>
    public static bool ShowEnterLicenseKey => true;

    /// <summary>
    /// True gives the add-on text ("Add Plus" and its price), false the bundle text. Callers pass
    /// the standard entitlement: whoever holds it is offered the add-on.
    /// </summary>
    public static string PlusUpgradeButtonTextForEntitlement(bool hasPlusEntitlement) => hasPlusEntitlement
        ? WithPrice(Strings.AddPlus, Strings.AddPlusWithPriceFormat, PlusPriceDisplayForEntitlement(true))
        : WithPrice(Strings.GetPlus, Strings.GetPlusWithPriceFormat, PlusPriceDisplayForEntitlement(false));

    /// <summary>The add-on price for a standard holder, else the bundle price ("" when none is known).</summary>
    public static string PlusPriceDisplayForEntitlement(bool hasStandardEntitlement) => hasStandardEntitlement
        ? Options?.PlusAddonPriceDisplay?.Trim() ?? ""
        : RemotePricing.NormalizePlusBundleDisplayPrice(Options?.PlusBundlePriceDisplay, "");

    /// <summary>The add-on for a standard holder, else the bundle.</summary>
    public static CheckoutProduct PlusProductForEntitlement(bool hasStandardEntitlement) =>
        hasStandardEntitlement ? CheckoutProduct.PlusAddon : CheckoutProduct.PlusBundle;

    /// <summary>Sets the buy button's text (with price) and shows or hides the enter-key button.</summary>
    public static void ApplyPurchaseUi(Button? buyButton, Button? enterKeyButton)
    {
        if (buyButton != null)
            buyButton.Content = UpgradeButtonTextWithPrice;
        if (enterKeyButton != null)
            enterKeyButton.Visibility = ShowEnterLicenseKey ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary><see cref="ApplyPurchaseUi"/> after a pricing refresh (a recent answer is reused).</summary>
    public static async Task ApplyPurchaseUiAsync(Button? buyButton, Button? enterKeyButton)
    {
        await PurchaseBootstrap.RefreshPricingAsync();
        ApplyPurchaseUi(buyButton, enterKeyButton);
    }

    /// <summary>
    /// Buys the standard licence: <paramref name="runStorePurchase"/> first; when it answers false,
    /// the site's checkout. <paramref name="confirmActivation"/> shows a thank-you once a key is active.
    /// </summary>
    public static async Task StartUpgradeAsync(Window owner, Func<Window, Task<bool>> runStorePurchase, bool confirmActivation = true)
    {
        var (host, options) = Require();
        if (await runStorePurchase(owner).ConfigureAwait(true))
        {
            host.NotifyLicenseStateChanged();
            return;
        }
        await CheckoutAsync(owner, host, options, options.StripePaymentLink, confirmActivation).ConfigureAwait(true);
    }

    /// <summary>
    /// Buys Plus as <paramref name="product"/>: the store first when <paramref name="runStorePurchase"/>
    /// is given, then the site's checkout. The window that asked can pass false for
    /// <paramref name="confirmActivation"/> when it shows the outcome itself.
    /// </summary>
    public static async Task StartPlusPurchaseAsync(
        Window owner,
        CheckoutProduct product,
        Func<Window, Task<bool>>? runStorePurchase = null,
        bool confirmActivation = true)
    {
        var (host, options) = Require();
        if (runStorePurchase != null && await runStorePurchase(owner).ConfigureAwait(true))
        {
            host.NotifyLicenseStateChanged();
            return;
        }
        var link = product switch
        {
            CheckoutProduct.PlusAddon => options.PlusAddonStripePaymentLink,
            CheckoutProduct.PlusBundle => options.PlusBundleStripePaymentLink,
            _ => options.StripePaymentLink,
        };
        await CheckoutAsync(owner, host, options, link, confirmActivation).ConfigureAwait(true);
    }

    private static async Task CheckoutAsync(
        Window owner, IPurchaseHost host, PurchaseProductOptions options, string paymentLink, bool confirmActivation)
    {
        if (string.IsNullOrWhiteSpace(paymentLink))
            throw new InvalidOperationException(Strings.NoCheckoutLink);

        var window = new CheckoutWindow(options, paymentLink) { Owner = owner };
        host.ApplyDialogChrome(window);
        window.ShowDialog();
        if (!window.SuccessReached)
            return; // closed by the user

        // Only the site can say the checkout was paid; the stand-in never does.
        var key = window.SessionId is { } session
            ? await CheckoutSite.FetchLicenseKeyAsync(options.ApiBaseUrl, session).ConfigureAwait(true)
            : null;
        if (key is null)
        {
            Show(owner, Strings.PaymentNotConfirmed, MessageBoxImage.Information);
            return;
        }

        var result = host.ActivateLicense(key);
        if (!result.Success)
        {
            Show(owner, Strings.Format(Strings.ActivationFailedFormat, result.Message ?? "", key), MessageBoxImage.Warning);
            return;
        }
        host.NotifyLicenseStateChanged();
        if (confirmActivation)
            Show(owner, Strings.Format(Strings.LicenseActivatedFormat, options.ProductDisplayName), MessageBoxImage.Information);
    }

    private static (IPurchaseHost Host, PurchaseProductOptions Options) Require() =>
        PurchaseBootstrap.Host is { } host && Options is { } options
            ? (host, options)
            : throw new InvalidOperationException(Strings.NotConfigured);

    private static string WithPrice(string plain, string format, string? price) =>
        string.IsNullOrWhiteSpace(price) ? plain : Strings.Format(format, price.Trim());

    private static void Show(Window owner, string message, MessageBoxImage image) =>
        MessageBox.Show(owner, message, Strings.PurchaseTitle, MessageBoxButton.OK, image);
}
