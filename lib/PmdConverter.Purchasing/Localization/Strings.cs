using System.Globalization;

namespace PmdConverter.Purchasing.Localization;

/// <summary>
/// The purchasing library's own texts. Only English is written; <see cref="Culture"/> is the host's
/// UI culture and formats the texts that take values.
/// </summary>
public static class Strings
{
    /// <summary>The host's UI culture (null = the thread's current UI culture).</summary>
    public static CultureInfo? Culture { get; set; }

    public static string BuyLicense => "Buy license";
    public static string BuyLicenseWithPriceFormat => "Buy license ({0})";
    public static string GetPlus => "Get Plus";
    public static string GetPlusWithPriceFormat => "Get Plus ({0})";
    public static string AddPlus => "Add Plus";
    public static string AddPlusWithPriceFormat => "Add Plus ({0})";
    public static string PurchaseTitle => "Purchase";
    public static string CheckoutTitleFormat => "{0} – Checkout";
    public static string NoCheckoutLink => "No checkout page is set for this product.";
    public static string NotConfigured => "Purchasing has not been set up.";
    public static string CheckoutFailedFormat => "The checkout page could not be opened: {0}";
    public static string PaymentNotConfirmed =>
        "The payment has not been confirmed, so no license key was issued here. If you completed the payment, " +
        "your license key is sent to you by e-mail: enter it with \"Enter license key\".";
    public static string ActivationFailedFormat =>
        "The payment was confirmed, but the license key could not be activated: {0}\n\nYour key: {1}\n" +
        "Keep it and enter it later with \"Enter license key\".";
    public static string LicenseActivatedFormat => "Thank you! {0} is now activated.";

    /// <summary>Formats <paramref name="format"/> with <see cref="Culture"/>.</summary>
    internal static string Format(string format, params object?[] args) =>
        string.Format(Culture ?? CultureInfo.CurrentUICulture, format, args);
}
