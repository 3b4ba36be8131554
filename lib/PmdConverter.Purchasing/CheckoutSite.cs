using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Web;

namespace PmdConverter.Purchasing;

/// <summary>Recognises a finished checkout and asks the site for the key it issued.</summary>
internal static class CheckoutSite
{
    private const string BuiltInSuccessPath = "/checkout/success";

    private sealed record LicenseAnswer(bool Paid, string? LicenseKey);

    /// <summary>
    /// True when <paramref name="url"/>'s path contains a success fragment; <paramref name="sessionId"/>
    /// is then its "session_id" (or "session") query value, or null when it has none.
    /// </summary>
    public static bool IsSuccessPage(string url, IEnumerable<string> additionalSuccessPaths, out string? sessionId)
    {
        sessionId = null;
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            return false;
        var path = uri.AbsolutePath;
        if (!additionalSuccessPaths.Append(BuiltInSuccessPath)
                .Any(p => !string.IsNullOrWhiteSpace(p) && path.Contains(p, StringComparison.OrdinalIgnoreCase)))
            return false;
        var query = HttpUtility.ParseQueryString(uri.Query);
        sessionId = query["session_id"] ?? query["session"];
        if (string.IsNullOrWhiteSpace(sessionId))
            sessionId = null;
        return true;
    }

    /// <summary>
    /// GET {apiBaseUrl}/api/checkout/license?session=…: the key only when the site says the checkout
    /// was paid and names one; null otherwise, and when the site cannot be asked.
    /// </summary>
    public static async Task<string?> FetchLicenseKeyAsync(string apiBaseUrl, string sessionId, CancellationToken cancellationToken = default)
    {
        var url = apiBaseUrl.TrimEnd('/') + "/api/checkout/license?session=" + Uri.EscapeDataString(sessionId);
        try
        {
            var answer = await PurchaseBootstrap.Http.GetFromJsonAsync<LicenseAnswer>(url, JsonSerializerOptions.Web, cancellationToken)
                .ConfigureAwait(false);
            return answer is { Paid: true } && !string.IsNullOrWhiteSpace(answer.LicenseKey) ? answer.LicenseKey.Trim() : null;
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or NotSupportedException
                                   || (ex is OperationCanceledException && !cancellationToken.IsCancellationRequested))
        {
            return null;
        }
    }
}
