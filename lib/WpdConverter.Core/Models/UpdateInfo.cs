namespace WpdConverter.Core.Models;

/// <summary>The site's latest version compared with the running one.</summary>
public sealed class UpdateInfo
{
    public bool IsUpdateAvailable { get; init; }
    public string LatestVersion { get; init; } = "";
    public string CurrentVersion { get; init; } = "";
    public string? DownloadUrl { get; init; }
}
