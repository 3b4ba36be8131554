/*
 * Tests the purchasing library. Pricing fetched from a local site replaces the list prices on the
 * options object, and a cached answer is reused until a refresh is forced. An unreachable site
 * leaves the list prices alone. Success pages, display price normalisation and language prefixes
 * of site links follow fixed rules. PurchaseBootstrap and RemotePricing are static, so each test
 * sets its own options and callback and clears the callback in finally.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using PmdConverter.Purchasing;
using SiteServer;
using Xunit;

namespace QuattroProConverter.Tests.Purchasing;

/// <summary>Pricing, checkout answers and URL rules of the purchasing library (its WPF-free files).</summary>
public sealed class PurchasingTests
{
    /// <summary>
    /// These are the list prices the options start with, kept whenever the site gives no value for
    /// them.
    /// </summary>
    private static PurchaseProductOptions ListPrices(string apiBaseUrl) => new()
    {
        ApiBaseUrl = apiBaseUrl,
        PricingPath = "/api/pricing",
        LicensePriceDisplay = "$39.95",
        PlusBundlePriceDisplay = "$69.90",
        PlusAddonPriceDisplay = "$29.95",
        PlusAddonCommercialPriceDisplay = "$250",
        TrialFileLimit = 10,
    };

    /// <summary>
    /// The raw string uses two dollar signs, so single braces are literal JSON and
    /// '{{licensePrice}}' is the interpolated value. The add-on commercial price is left blank.
    /// </summary>
    private static void WriteSiteSettings(string dataDirectory, string licensePrice) =>
        File.WriteAllText(Path.Combine(dataDirectory, "sitesettings.json"), $$"""
            {"licensePriceDisplay":"{{licensePrice}}","plusBundlePriceDisplay":"$77.00","plusAddonPriceDisplay":"$33.00",
             "commercialLicensePriceDisplay":"$550","plusCommercialPriceDisplay":"$800","plusAddonCommercialPriceDisplay":"",
             "trialFileLimit":12}
            """);

    [Fact]
    public async Task Pricing_from_the_site_reaches_the_options_and_PricingApplied()
    {
        var data = Directory.CreateTempSubdirectory("QpcTest_Site_").FullName;
        try
        {
            WriteSiteSettings(data, "$44.00");
            // The site serves the settings file from this data folder.
            await using var site = await SiteHost.StartAsync(data);
            SitePricing? applied = null;
            RemotePricing.PricingApplied = p => applied = p;
            var options = ListPrices(site.BaseUrl);
            // RefreshPricingAsync writes into this same options object, which the asserts then
            // read.
            PurchaseBootstrap.SetOptions(options);

            await PurchaseBootstrap.RefreshPricingAsync(forceRefresh: true);

            Assert.Equal(("$44.00", "$77.00", "$33.00", "$800"),
                (options.LicensePriceDisplay, options.PlusBundlePriceDisplay, options.PlusAddonPriceDisplay, options.PlusCommercialPriceDisplay));
            Assert.Equal("$250", options.PlusAddonCommercialPriceDisplay); // blank on the site: list price kept
            // The trial limit has no options field, so it reaches the test only through the
            // PricingApplied callback.
            Assert.Equal(12, applied?.TrialFileLimit);

            // A recent answer is reused; a forced refresh asks again.
            WriteSiteSettings(data, "$45.00");
            // Without forcing, the answer fetched moments ago is reused, so the new price is not
            // seen yet.
            await PurchaseBootstrap.RefreshPricingAsync();
            Assert.Equal("$44.00", options.LicensePriceDisplay);
            // The positional true forces the refresh.
            await PurchaseBootstrap.RefreshPricingAsync(default, true);
            Assert.Equal("$45.00", options.LicensePriceDisplay);
        }
        finally
        {
            RemotePricing.PricingApplied = null;
            Directory.Delete(data, recursive: true);
        }
    }

    [Fact]
    public async Task Unreachable_site_keeps_the_list_prices()
    {
        // Port 0 takes a free port. Stopping the listener leaves nothing listening there, so the
        // request fails to connect.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var applied = false;
        RemotePricing.PricingApplied = _ => applied = true;
        try
        {
            var options = ListPrices($"http://127.0.0.1:{port}");
            PurchaseBootstrap.SetOptions(options);

            await PurchaseBootstrap.RefreshPricingAsync(forceRefresh: true);

            Assert.Equal(("$39.95", "$69.90", "$29.95"),
                (options.LicensePriceDisplay, options.PlusBundlePriceDisplay, options.PlusAddonPriceDisplay));
            // A failed fetch never calls PricingApplied.
            Assert.False(applied);
        }
        finally
        {
            RemotePricing.PricingApplied = null;
        }
    }

    [Fact]
    public async Task Unpaid_checkout_brings_back_no_key()
    {
        await using var site = await SiteHost.StartAsync();
        using var http = new HttpClient();
        var page = await http.GetStringAsync(site.BaseUrl + "/checkout/plus");
        // Takes the first link on the checkout page, which leads to the success page.
        var link = System.Text.RegularExpressions.Regex.Match(page, "href=\"([^\"]+)\"").Groups[1].Value;
        // An empty list of extra success paths still recognises this page and yields its session
        // id.
        Assert.True(CheckoutSite.IsSuccessPage(site.BaseUrl + link, [], out var session));
        // The session was never paid, so no key comes back.
        Assert.Null(await CheckoutSite.FetchLicenseKeyAsync(site.BaseUrl, session!));
    }

    [Theory]
    [InlineData("https://spreadsheet-tools.example/thank-you?session_id=cs_1", true, "cs_1")]
    [InlineData("https://spreadsheet-tools.example/checkout/success?session=cs_2", true, "cs_2")]
    [InlineData("https://spreadsheet-tools.example/thank-you", true, null)]
    [InlineData("https://buy.stripe.com/pay?session_id=cs_3", false, null)]
    public void Success_page_and_its_session_are_recognised(string url, bool success, string? session)
    {
        // '/thank-you' is passed as an extra success path, and the session id comes from
        // 'session_id' or 'session'. A success page without a query gives a null session. A page
        // on another host is not a success even when it carries a session id.
        Assert.Equal(success, CheckoutSite.IsSuccessPage(url, ["/thank-you"], out var sessionId));
        Assert.Equal(session, sessionId);
    }

    /// <summary>
    /// Null, blank or non-numeric text falls back to the given price. A bare number gets the dollar
    /// sign and two decimals, so 69.9 becomes '$69.90', and a price with its own symbol is only
    /// trimmed.
    /// </summary>
    [Theory]
    [InlineData(null, "$69.90")]
    [InlineData("  ", "$69.90")]
    [InlineData("soon", "$69.90")]
    [InlineData("69.9", "$69.90")]
    [InlineData(" $59.90 ", "$59.90")]
    [InlineData("€64,90", "€64,90")]
    public void NormalizePlusBundleDisplayPrice_falls_back_formats_or_keeps(string? display, string expected) =>
        Assert.Equal(expected, RemotePricing.NormalizePlusBundleDisplayPrice(display, "$69.90"));

    /// <summary>
    /// German and French insert their two-letter language after the host. English, the invariant
    /// culture and null leave the link unchanged.
    /// </summary>
    [Theory]
    [InlineData("de-DE", "https://product-site.example/de/conversion-library")]
    [InlineData("fr", "https://product-site.example/fr/conversion-library")]
    [InlineData("en-GB", "https://product-site.example/conversion-library")]
    [InlineData("", "https://product-site.example/conversion-library")]
    [InlineData(null, "https://product-site.example/conversion-library")]
    public void SiteLocale_prefixes_the_language_segment(string? cultureName, string expected) =>
        Assert.Equal(expected, SiteLocale.Prefix("https://product-site.example/conversion-library",
            cultureName is null ? null : CultureInfo.GetCultureInfo(cultureName)));
}
