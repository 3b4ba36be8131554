/*
 * Shows the Plus upsell dialog. It fills price labels from server-supplied purchase options, with
 * fixed fallbacks, and picks which offers to show by whether the user already has a standard
 * entitlement. Personal purchases run an in-app checkout, while commercial purchases open payment
 * links in the browser. After a checkout or license-key entry the offer state is applied again,
 * and the dialog closes with a true DialogResult once a Plus entitlement exists. A message passed
 * by the caller takes precedence over the default messages.
 */
using System.Diagnostics;
using System.Windows;
using PmdConverter.Purchasing;
using Strings = QuattroProConverter.App.Localization.Strings;

namespace QuattroProConverter.App.Views;

public partial class PlusUpsellWindow : Window
{
    /// <summary>Localized marketing page for the product.</summary>
    public static string MarketingUrl => SiteLocale.Prefix("https://product-site.example/conversion-library", Strings.Culture);

    /// <summary>
    /// True when the constructor got a non-blank message. ApplyOfferState checks it on every run,
    /// including re-runs after checkout or key entry, so its own messages never overwrite the
    /// caller's text.
    /// </summary>
    private readonly bool _customMessage;

    public PlusUpsellWindow(string? detailMessage = null)
    {
        InitializeComponent();
        App.HookTitleBarTheme(this);

        _customMessage = !string.IsNullOrWhiteSpace(detailMessage);
        if (_customMessage)
            MessageText.Text = detailMessage;

        // Runs after InitializeComponent because it writes to the named controls that call
        // creates.
        ApplyOfferState();
    }

    /// <summary>Uses server display when present; otherwise the constant used when no <c>plus_pricing</c> row.</summary>
    private static string OptionOr(string? remote, string fallback)
        => string.IsNullOrWhiteSpace(remote) ? fallback : remote;

    private void ApplyOfferState()
    {
        var hasStandard = App.HasStandardEntitlement;

        // <c>plus_pricing</c> overrides per field when present; empty or missing uses the fallbacks below.
        var personalAddon = OptionOr(PurchaseBootstrap.Options?.PlusAddonPriceDisplay, "$29.95");
        // Unlike the other three prices, the bundle price goes through
        // RemotePricing.NormalizePlusBundleDisplayPrice, which also receives its own fallback,
        // instead of OptionOr.
        var personalBundle = RemotePricing.NormalizePlusBundleDisplayPrice(
            PurchaseBootstrap.Options?.PlusBundlePriceDisplay,
            "$69.90");
        var commercialAddon = OptionOr(PurchaseBootstrap.Options?.PlusAddonCommercialPriceDisplay, "$250");
        var commercialLicense = OptionOr(PurchaseBootstrap.Options?.PlusCommercialPriceDisplay, "$750");

        PersonalAddonPriceText.Text = string.Format(Strings.PlusUpsell_AddonPriceFormat, personalAddon);
        PersonalBundlePriceText.Text = string.Format(Strings.PlusUpsell_BundlePriceFormat, personalBundle);
        CommercialAddonPriceText.Text = string.Format(Strings.PlusUpsell_AddonPriceFormat, commercialAddon);
        CommercialLicensePriceText.Text = string.Format(Strings.PlusUpsell_BundlePriceFormat, commercialLicense);

        // Standard holders see only add-on offers, so both bundle buttons and their price labels
        // are collapsed. The early return keeps the block below from making them visible again.
        if (hasStandard)
        {
            PersonalAddonButton.Visibility = Visibility.Visible;
            PersonalBundleButton.Visibility = Visibility.Collapsed;
            PersonalBundlePriceText.Visibility = Visibility.Collapsed;
            CommercialAddonButton.Visibility = Visibility.Visible;
            CommercialBundleButton.Visibility = Visibility.Collapsed;
            CommercialLicensePriceText.Visibility = Visibility.Collapsed;

            if (!_customMessage)
                MessageText.Text = Strings.PlusUpsell_StandardActiveMessage;
            return;
        }

        PersonalAddonButton.Visibility = Visibility.Visible;
        PersonalBundleButton.Visibility = Visibility.Visible;
        PersonalBundlePriceText.Visibility = Visibility.Visible;
        CommercialAddonButton.Visibility = Visibility.Visible;
        CommercialBundleButton.Visibility = Visibility.Visible;
        CommercialLicensePriceText.Visibility = Visibility.Visible;

        // Reached when a Plus license is present but there is no standard entitlement, and only if
        // the caller gave no message of its own.
        if (!_customMessage && App.PlusLicenseManager.IsLicensed)
        {
            MessageText.Text = Strings.PlusUpsell_PlusKeyNeedsStandardMessage;
        }
    }

    private async void BuyPlusAddon_Click(object sender, RoutedEventArgs e)
    {
        await StartInAppPlusAsync(CheckoutProduct.PlusAddon).ConfigureAwait(true);
    }

    private async void BuyPlusBundle_Click(object sender, RoutedEventArgs e)
    {
        await StartInAppPlusAsync(CheckoutProduct.PlusBundle).ConfigureAwait(true);
    }

    private async Task StartInAppPlusAsync(CheckoutProduct product)
    {
        // Standard license holders are given add-on pricing.
        if (App.HasStandardEntitlement)
        {
            // Standard holders are switched to the add-on product whichever button was clicked, so
            // BuyPlusBundle_Click also checks out the add-on for them.
            product = CheckoutProduct.PlusAddon;
        }

        try
        {
            // ConfigureAwait(true) resumes on the UI thread, which the control updates in
            // ApplyOfferState and the call to Close need.
            await PurchaseFlow.StartPlusPurchaseAsync(this, product, null, false).ConfigureAwait(true);
            ApplyOfferState();
            // If the checkout returns without granting Plus, the window stays open and shows the
            // refreshed offers.
            if (App.HasPlusEntitlement)
            {
                DialogResult = true;
                Close();
            }
        }
        catch (Exception ex)
        {
            // Any exception from the purchase flow is shown with its message and an Information
            // icon, and the window stays open.
            MessageBox.Show(
                this,
                string.Format(Strings.Msg_PlusCheckoutErrorFormat, ex.Message),
                Strings.Purchase,
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
    }

    private void BuyPlusAddonCommercial_Click(object sender, RoutedEventArgs e)
    {
        OpenUrl(
            OptionOr(
                PurchaseBootstrap.Options?.PlusAddonCommercialStripePaymentLink,
                "https://buy.stripe.com/PLACEHOLDER_ADDON_COMMERCIAL_LINK"),
            showError: false);
    }

    /// <summary>
    /// Standard holders get the commercial add-on link, others the full commercial link. In both
    /// cases OptionOr falls back to a fixed link when the option is missing or blank.
    /// </summary>
    private void BuyPlusCommercial_Click(object sender, RoutedEventArgs e)
    {
        // Standard holders who open commercial get add-on pricing in product UI; checkout uses one-time Stripe link.
        var link = App.HasStandardEntitlement
            ? OptionOr(
                PurchaseBootstrap.Options?.PlusAddonCommercialStripePaymentLink,
                "https://buy.stripe.com/PLACEHOLDER_ADDON_COMMERCIAL_LINK")
            : OptionOr(
                PurchaseBootstrap.Options?.PlusCommercialStripePaymentLink,
                "https://buy.stripe.com/PLACEHOLDER_COMMERCIAL_LINK");
        OpenUrl(
            link,
            showError: false);
    }

    private void EnterKey_Click(object sender, RoutedEventArgs e)
    {
        // The key dialog is owned by this window's owner if there is one, otherwise by this
        // window.
        var dlg = new LicenseWindow { Owner = Owner ?? this };
        dlg.ShowDialog();
        // Offers are re-evaluated after the modal key dialog closes, whatever result it returned.
        ApplyOfferState();
        if (App.HasPlusEntitlement)
        {
            DialogResult = true;
            Close();
        }
    }

    private void LearnMore_Click(object sender, RoutedEventArgs e)
    {
        // The marketing page is the only link here whose failure to open is reported to the user.
        OpenUrl(MarketingUrl, showError: true);
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void OpenUrl(string url, bool showError = false)
    {
        try
        {
            // UseShellExecute hands the URL to the shell, which opens it in the default browser
            // instead of trying to start it as an executable.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            // Failures opening checkout links are not reported to the user.
            if (!showError)
                return;
            MessageBox.Show(
                this,
                string.Format(Strings.PlusUpsell_OpenPageFailedFormat, url, ex.Message),
                Strings.Msg_OpenBrowserTitle,
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
    }
}
