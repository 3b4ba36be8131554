using System.Globalization;
using System.Resources;

namespace PmdConverter.Purchasing.Localization;

/// <summary>
/// The purchasing library's own texts, from Strings.restext (English) and Strings.&lt;culture&gt;.restext beside it.
/// <see cref="Culture"/> is the host's UI culture; it picks the language and formats the texts that take values.
/// </summary>
public static class Strings
{
    internal static ResourceManager ResourceManager { get; } = new("PmdConverter.Purchasing.Localization.Strings", typeof(Strings).Assembly);

    /// <summary>The host's UI culture (null = the thread's current UI culture).</summary>
    public static CultureInfo? Culture { get; set; }

    public static string BuyLicense => Get(nameof(BuyLicense));
    public static string BuyLicenseWithPriceFormat => Get(nameof(BuyLicenseWithPriceFormat));
    public static string GetPlus => Get(nameof(GetPlus));
    public static string GetPlusWithPriceFormat => Get(nameof(GetPlusWithPriceFormat));
    public static string AddPlus => Get(nameof(AddPlus));
    public static string AddPlusWithPriceFormat => Get(nameof(AddPlusWithPriceFormat));
    public static string PurchaseTitle => Get(nameof(PurchaseTitle));
    public static string CheckoutTitleFormat => Get(nameof(CheckoutTitleFormat));
    public static string NoCheckoutLink => Get(nameof(NoCheckoutLink));
    public static string NotConfigured => Get(nameof(NotConfigured));
    public static string CheckoutFailedFormat => Get(nameof(CheckoutFailedFormat));
    public static string PaymentNotConfirmed => Get(nameof(PaymentNotConfirmed));
    public static string ActivationFailedFormat => Get(nameof(ActivationFailedFormat));
    public static string LicenseActivatedFormat => Get(nameof(LicenseActivatedFormat));

    /// <summary>Formats <paramref name="format"/> with <see cref="Culture"/>.</summary>
    internal static string Format(string format, params object?[] args) =>
        string.Format(Culture ?? CultureInfo.CurrentUICulture, format, args);

    private static string Get(string name) => ResourceManager.GetString(name, Culture) ?? name;
}
