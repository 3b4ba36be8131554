// Stand-in for the product's web services: starts the site in-process on 127.0.0.1 for tests.
namespace SiteServer;

/// <summary>
/// The site stand-in running in this process on a free local port. Tests hand <see cref="BaseUrl"/>
/// to the code under test in place of the program's own site address.
/// </summary>
public sealed class SiteHost : IAsyncDisposable
{
    private readonly WebApplication _app;
    private readonly string? _ownedDirectory;

    private SiteHost(WebApplication app, string baseUrl, string dataDirectory, string? ownedDirectory)
    {
        _app = app;
        BaseUrl = baseUrl;
        DataDirectory = dataDirectory;
        _ownedDirectory = ownedDirectory;
    }

    /// <summary>"http://127.0.0.1:&lt;port&gt;", without a trailing slash.</summary>
    public string BaseUrl { get; }

    /// <summary>Folder holding sitesettings.json, feedback.log and reviews.log.</summary>
    public string DataDirectory { get; }

    /// <summary>
    /// Starts the stand-in. Without a data directory it uses a new temporary folder, deleted again
    /// on dispose.
    /// </summary>
    public static async Task<SiteHost> StartAsync(string? dataDirectory = null)
    {
        var owned = dataDirectory is null ? Path.Combine(Path.GetTempPath(), "SiteServer_" + Guid.NewGuid().ToString("N")) : null;
        dataDirectory ??= owned!;
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        SiteRoutes.Map(app, dataDirectory);
        await app.StartAsync();
        var address = app.Urls.First().TrimEnd('/');
        return new SiteHost(app, address, dataDirectory, owned);
    }

    public async ValueTask DisposeAsync()
    {
        await _app.StopAsync();
        await _app.DisposeAsync();
        if (_ownedDirectory is not null && Directory.Exists(_ownedDirectory))
            Directory.Delete(_ownedDirectory, recursive: true);
    }
}
