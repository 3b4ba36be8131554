using System.Globalization;

namespace PmdConverter.Purchasing;

/// <summary>Language folders of the product site ("/de/...", "/fr/..."); English pages have none.</summary>
public static class SiteLocale
{
    /// <summary>
    /// Puts the culture's language as the first path segment of <paramref name="url"/>.
    /// Null, invariant and English cultures leave the URL as it is, as does a URL that is not absolute.
    /// </summary>
    public static string Prefix(string url, CultureInfo? culture)
    {
        var language = culture?.TwoLetterISOLanguageName.ToLowerInvariant();
        if (string.IsNullOrEmpty(language) || language is "iv" or "en"
            || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            return url;

        var builder = new UriBuilder(uri) { Path = "/" + language + uri.AbsolutePath };
        return builder.Uri.AbsoluteUri;
    }
}
