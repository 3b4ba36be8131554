/*
 * Starts the site server in process and rewrites the version in its site settings file. It then
 * checks that the update checker compares that version with the running one.
 */
using System.Text.Json.Nodes;
using SiteServer;
using WpdConverter.Core.Services;
using Xunit;

namespace QuattroProConverter.Tests.Services;

public sealed class UpdateCheckerTests
{
    [Theory]
    [InlineData("999.0.0", true)]
    [InlineData("0.0.1", false)]
    public async Task Update_is_reported_only_when_the_site_has_a_newer_version(string siteVersion, bool expected)
    {
        await using var site = await SiteHost.StartAsync();
        var settingsPath = Path.Combine(site.DataDirectory, "sitesettings.json");
        var settings = JsonNode.Parse(File.ReadAllText(settingsPath))!;
        settings["version"] = siteVersion;
        File.WriteAllText(settingsPath, settings.ToJsonString());

        var info = await UpdateChecker.CheckForUpdateAsync(site.BaseUrl + "/api/version", "QuattroProConverter-UpdateCheck");

        // 999.0.0 is above the current version and 0.0.1 is below it, so the flag follows the
        // theory data.
        Assert.Equal(expected, info.IsUpdateAvailable);
        Assert.Equal(siteVersion, info.LatestVersion);
        Assert.Equal("https://spreadsheet-tools.example/download", info.DownloadUrl);
        Assert.Matches(@"^\d+\.\d+\.\d+$", info.CurrentVersion);
    }
}
