// Stand-in for the product's web services: the site's API routes. Activation always refuses and
// checkout always answers unpaid; no key is ever made or accepted here.
using System.Text.Json;

namespace SiteServer;

/// <summary>Maps the site's API routes onto an app, reading and writing files in one data directory.</summary>
public static class SiteRoutes
{
    private static readonly object AppendLock = new();

    public static void Map(WebApplication app, string dataDirectory)
    {
        Directory.CreateDirectory(dataDirectory);
        var settingsPath = Path.Combine(dataDirectory, "sitesettings.json");
        if (!File.Exists(settingsPath))
        {
            using var shipped = typeof(SiteRoutes).Assembly.GetManifestResourceStream("SiteServer.sitesettings.json")!;
            using var target = File.Create(settingsPath);
            shipped.CopyTo(target);
        }

        // Read on every request, so an edited settings file applies at once.
        SiteSettings Settings() =>
            JsonSerializer.Deserialize<SiteSettings>(File.ReadAllText(settingsPath), JsonSerializerOptions.Web) ?? new SiteSettings();

        app.MapGet("/api/pricing", () =>
        {
            var s = Settings();
            return Results.Json(new
            {
                s.LicensePriceDisplay,
                s.PlusBundlePriceDisplay,
                s.PlusAddonPriceDisplay,
                s.CommercialLicensePriceDisplay,
                s.PlusCommercialPriceDisplay,
                s.PlusAddonCommercialPriceDisplay,
                s.TrialFileLimit,
            });
        });
        app.MapGet("/api/version", () =>
        {
            var s = Settings();
            return Results.Json(new { s.Version, s.DownloadUrl });
        });
        app.MapPost("/api/feedback", (JsonElement body) => Append(Path.Combine(dataDirectory, "feedback.log"), body));
        app.MapPost("/api/reviews", (JsonElement body) => Append(Path.Combine(dataDirectory, "reviews.log"), body));
        app.MapPost("/api/license/activate", (JsonElement _) =>
            Results.Json(new { success = false, message = "This licence server stand-in activates no keys." }));
        // The Plus bundle's checkout page: one link on to the success page, under a new session. No payment is taken.
        app.MapGet("/checkout/plus", () => Results.Content(
            $"<!DOCTYPE html><html><body><a href=\"/checkout/success?session={Guid.NewGuid():N}\">Continue</a></body></html>",
            "text/html"));
        app.MapGet("/api/checkout/license", (string? session) =>
            Results.Json(new { paid = false, licenseKey = (string?)null }));
    }

    private static IResult Append(string path, JsonElement body)
    {
        lock (AppendLock)
            File.AppendAllText(path, body.GetRawText().ReplaceLineEndings(" ") + Environment.NewLine);
        return Results.Json(new { ok = true });
    }

    /// <summary>Contents of sitesettings.json (camelCase).</summary>
    private sealed class SiteSettings
    {
        public string LicensePriceDisplay { get; set; } = "";
        public string PlusBundlePriceDisplay { get; set; } = "";
        public string PlusAddonPriceDisplay { get; set; } = "";
        public string CommercialLicensePriceDisplay { get; set; } = "";
        public string PlusCommercialPriceDisplay { get; set; } = "";
        public string PlusAddonCommercialPriceDisplay { get; set; } = "";
        public int TrialFileLimit { get; set; }
        public string Version { get; set; } = "";
        public string DownloadUrl { get; set; } = "";
    }
}
