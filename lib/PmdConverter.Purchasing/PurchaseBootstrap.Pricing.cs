using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;

namespace PmdConverter.Purchasing;

/// <summary>Keeps the host and product options and refreshes pricing from the site.</summary>
public static partial class PurchaseBootstrap
{
    /// <summary>How long a pricing answer is reused when no refresh is forced.</summary>
    private static readonly TimeSpan PricingReuse = TimeSpan.FromMinutes(10);

    private static DateTime _pricingFetchedUtc = DateTime.MinValue;

    /// <summary>One client for the site; short timeout because callers wait on the UI thread.</summary>
    internal static HttpClient Http { get; } = new() { Timeout = TimeSpan.FromSeconds(5) };

    /// <summary>The options given to Configure; null before it.</summary>
    public static PurchaseProductOptions? Options { get; private set; }

    [MemberNotNull(nameof(Options))]
    internal static void SetOptions(PurchaseProductOptions options)
    {
        Options = options;
        _pricingFetchedUtc = DateTime.MinValue;
    }

    /// <summary>
    /// Fetches ApiBaseUrl + PricingPath, copies the non-blank prices into <see cref="Options"/> and
    /// hands the answer to <see cref="RemotePricing.PricingApplied"/>. A failure (site unreachable,
    /// error status, bad JSON, timeout) keeps the prices as they are. An answer younger than ten
    /// minutes is reused unless <paramref name="forceRefresh"/>.
    /// </summary>
    public static async Task RefreshPricingAsync(CancellationToken cancellationToken = default, bool forceRefresh = false)
    {
        var options = Options;
        if (options is null || string.IsNullOrWhiteSpace(options.ApiBaseUrl))
            return;
        if (!forceRefresh && DateTime.UtcNow - _pricingFetchedUtc < PricingReuse)
            return;

        SitePricing? pricing;
        try
        {
            var url = options.ApiBaseUrl.TrimEnd('/') + "/" + options.PricingPath.TrimStart('/');
            // ConfigureAwait(false): callers block on this from the UI thread.
            pricing = await Http.GetFromJsonAsync<SitePricing>(url, JsonSerializerOptions.Web, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or NotSupportedException
                                   || (ex is OperationCanceledException && !cancellationToken.IsCancellationRequested))
        {
            return;
        }
        if (pricing is null)
            return;

        options.LicensePriceDisplay = Pick(pricing.LicensePriceDisplay, options.LicensePriceDisplay);
        options.PlusBundlePriceDisplay = Pick(pricing.PlusBundlePriceDisplay, options.PlusBundlePriceDisplay);
        options.PlusAddonPriceDisplay = Pick(pricing.PlusAddonPriceDisplay, options.PlusAddonPriceDisplay);
        options.CommercialLicensePriceDisplay = Pick(pricing.CommercialLicensePriceDisplay, options.CommercialLicensePriceDisplay);
        options.PlusCommercialPriceDisplay = Pick(pricing.PlusCommercialPriceDisplay, options.PlusCommercialPriceDisplay);
        options.PlusAddonCommercialPriceDisplay = Pick(pricing.PlusAddonCommercialPriceDisplay, options.PlusAddonCommercialPriceDisplay);
        _pricingFetchedUtc = DateTime.UtcNow;
        RemotePricing.PricingApplied?.Invoke(pricing);
    }

    private static string? Pick(string? remote, string? current) =>
        string.IsNullOrWhiteSpace(remote) ? current : remote.Trim();
}
