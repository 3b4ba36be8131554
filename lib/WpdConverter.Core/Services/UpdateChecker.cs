using System.Net.Http.Json;
using System.Reflection;
using WpdConverter.Core.Models;

namespace WpdConverter.Core.Services;

/// <summary>Asks the site for the latest version and compares it with the running program's.</summary>
public static class UpdateChecker
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(15) };

    /// <summary>
    /// Reads {"version","downloadUrl"} from <paramref name="url"/>. Network and format errors are
    /// thrown to the caller.
    /// </summary>
    public static async Task<UpdateInfo> CheckForUpdateAsync(string url, string userAgent)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.UserAgent.ParseAdd(userAgent);
        using var response = await Http.SendAsync(request).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var latest = await response.Content.ReadFromJsonAsync<VersionReply>().ConfigureAwait(false)
            ?? throw new InvalidDataException("Empty version answer.");

        var current = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version ?? new Version(0, 0);
        var currentText = current.ToString(current.Build >= 0 ? 3 : 2);
        return new UpdateInfo
        {
            IsUpdateAvailable = Version.TryParse(latest.Version, out var latestVersion) && Normalize(latestVersion) > Normalize(current),
            LatestVersion = latest.Version ?? "",
            CurrentVersion = currentText,
            DownloadUrl = latest.DownloadUrl,
        };
    }

    /// <summary>Treats missing parts as zero, so 1.2 and 1.2.0.0 compare equal.</summary>
    private static Version Normalize(Version v) => new(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));

    private sealed record VersionReply(string? Version, string? DownloadUrl);
}
